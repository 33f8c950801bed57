/*
 * Keeps one ad component alive across scene loads and starts the ad network with the Android app
 * ID and signature. It also caches the "Default" interstitial and forwards dismiss and
 * cache-failure callbacks to the static actions.
 */
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	private static AdManager s_instance;
	public bool showInterstitials = true;
	public string androidAppID;
	public string androidAppSignature;
	
	public static Action OnInterstitialFinished = null;
	public static Action OnInterstitialCacheFailed;
	
	public static bool Present {
		get { return s_instance != null; }
	}
	
	public static AdManager Instance {
		get {
			return s_instance;
		}
	}

	void OnEnable()
	{
		s_instance = this;
	}
	
	void OnDisable()
	{
		s_instance = null;
	}

	void Awake()
	{
		// Preserve AdManager.
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		AdNetwork.didDismissInterstitial = location => { if (OnInterstitialFinished != null) OnInterstitialFinished(); };
		AdNetwork.didFailToCacheInterstitial = location => { if (OnInterstitialCacheFailed != null) OnInterstitialCacheFailed(); };
		AdNetwork.Start(androidAppID, androidAppSignature);
		AdNetwork.CacheInterstitial("Default");
	}

	/// <summary>
	/// Returns whether the campaign had a cached interstitial before the show call; the show is
	/// attempted either way, and a fresh cache request follows at once so a later call can find
	/// one.
	/// </summary>
	public static bool ShowInterstitial(string campaign)
	{
		if (!s_instance)
			return false;
		
		bool cached = AdNetwork.HasInterstitial(campaign);
		AdNetwork.ShowInterstitial(campaign);
		AdNetwork.CacheInterstitial(campaign);
		return cached;
	}
	
	/// <summary>
	/// Interstitials are off with no instance, when disabled in the inspector, during a tutorial
	/// lattice, or once the "Spent Real World Money" preference is nonzero.
	/// </summary>
	public static bool ShouldShowInterstitials() {
		if(s_instance == null || !s_instance.showInterstitials) {
			return false;
		}
		if(NavigationManager.CurrentLattice != null && NavigationManager.CurrentLattice.tutorial != null) {
			return false;
		}
		return PlayerPrefs.GetInt("Spent Real World Money", 0) == 0;
	}
}
