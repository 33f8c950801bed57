// Stand-in for the interstitial ad network's SDK, an ad service: it caches only once started with an app ID and
// signature, and shows a cached interstitial, which the player at once dismisses.
using System;

public static class AdNetwork {
	public static Action<string> didDismissInterstitial, didFailToCacheInterstitial;
	static bool started, cached;

	public static void Start(string appID, string appSignature) {
		started = !string.IsNullOrEmpty(appID) && !string.IsNullOrEmpty(appSignature);
		cached = false;
	}

	public static void CacheInterstitial(string location) {
		cached = started;
		if (!started) didFailToCacheInterstitial?.Invoke(location);
	}

	public static bool HasInterstitial(string location) => cached;

	public static void ShowInterstitial(string location) {
		if (!cached) return;
		cached = false;
		Console.WriteLine("interstitial shown: " + location);
		didDismissInterstitial?.Invoke(location);
	}
}
