/*
 * Base of tappable objects; OnTouchBegin does nothing unless overridden.
 */
using UnityEngine;

public class Control : MonoBehaviour {
	public bool isActive = true;

	public virtual void OnTouchBegin(TouchRecorder.TouchRecord touchRecord) { }
}
