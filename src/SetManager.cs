/*
 * Holds all sets; Instance is filled when the component is enabled.
 */
using UnityEngine;

public class SetManager : MonoBehaviour {
	private static SetManager s_instance;
	public static SetManager Instance { get { return s_instance; } }
	public Set[] sets;

	private void OnEnable() {
		s_instance = this;
	}
}
