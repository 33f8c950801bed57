/*
 * Tests AdManager's interstitials. Once Scene.Run lets the ad network start, ShowInterstitial
 * succeeds and runs the finished callback. An empty Android app ID leads to the cache-failed
 * callback and a refused show. ShouldShowInterstitials turns false when switched off, when the
 * current lattice has a tutorial, or after money has been spent.
 */
using UnityEngine;
using Xunit;

public class AdTests {
	public AdTests() {
		PlayerPrefs.DeleteAll();
		Scene.Build();
	}

	[Fact]
	public void InterstitialShowsOnceTheNetworkHasStarted() {
		bool finished = false, cacheFailed = false;
		AdManager.OnInterstitialFinished = () => finished = true;
		AdManager.OnInterstitialCacheFailed = () => cacheFailed = true;
		Scene.Run(1);
		Assert.True(AdManager.ShowInterstitial("level-end"));
		Assert.True(finished);
		Scene.Build();
		AdManager.Instance.androidAppID = "";
		Scene.Run(1);
		Assert.True(cacheFailed);
		Assert.False(AdManager.ShowInterstitial("level-end"));
	}

	[Fact]
	public void ShouldShowInterstitialsUnlessOffInATutorialOrAfterSpending() {
		Assert.True(AdManager.ShouldShowInterstitials());
		AdManager.Instance.showInterstitials = false;
		Assert.False(AdManager.ShouldShowInterstitials());
		AdManager.Instance.showInterstitials = true;
		NavigationManager.CurrentSet = SetManager.Instance.sets[0];
		NavigationManager.currentLatticeIndex = 0;
		NavigationManager.CurrentLattice.tutorial = new GameObject("Tutorial");
		Assert.False(AdManager.ShouldShowInterstitials());
		// With -1 there is no current lattice, so the tutorial no longer applies and only the
		// spending flag can make the answer false.
		NavigationManager.currentLatticeIndex = -1;
		PlayerPrefs.SetInt("Spent Real World Money", 1);
		Assert.False(AdManager.ShouldShowInterstitials());
	}
}
