/*
 * Keeps the platform of the last enabled PlatformSettings in a static instance, which
 * AreLevelPacksPurchasable reads only after OnEnable has run; IsLockedForTrial checks the current
 * set and wave.
 */
using UnityEngine;

public enum Platform { iOS, Android, MiscStandalone }

public class PlatformSettings : MonoBehaviour {
	private static PlatformSettings s_instance;
	public static PlatformSettings Instance { get { return s_instance; } }
	public Platform platform;
	public static bool IsTrialVersion;

	/// <summary>
	/// The trial opens only the first wave of the first set.
	/// </summary>
	public static bool IsLockedForTrial {
		// Wave 1 of the first set is locked, and so is wave 0 of any other set.
		get { return NavigationManager.CurrentSet != SetManager.Instance.sets[0] || NavigationManager.currentWaveIndex != 0; }
	}

	public static bool AreLevelPacksPurchasable {
		get { return s_instance.platform != Platform.MiscStandalone; }
	}

	private void OnEnable() {
		s_instance = this;
	}
}
