/*
 * Plays the wave appear sting once through the AudioSource on the same object; Instance is filled
 * when the component is enabled.
 */
using UnityEngine;

public class StrataSoundManager : MonoBehaviour {
	public static bool allowSquareBloops = true;
	private static StrataSoundManager s_instance;
	public static StrataSoundManager Instance { get { return s_instance; } }
	public AudioClip waveAppearSting;

	private void OnEnable() {
		s_instance = this;
	}

	public void PlayWaveAppearSting() {
		GetComponent<AudioSource>().PlayOneShot(waveAppearSting);
	}
}
