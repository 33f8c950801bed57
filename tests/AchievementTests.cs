/*
 * Checks the achievement manager against the in-memory Social stub. Reports made offline wait in a
 * queue that is stored in PlayerPrefs under Stored, and they reach the service once the device is
 * back online. A stored queue is restored at start unless its text cannot be read. Progress
 * already complete is not lowered, and on Android reports go out under their mapped Google ID.
 * Each test starts from emptied prefs and a scene built by Scene.Build.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using Xunit;

public class AchievementTests {
	const string Stored = "Queued Achievements";

	public AchievementTests() {
		PlayerPrefs.DeleteAll();
		// An empty stored queue replaces at Start any queue an earlier test left in memory.
		PlayerPrefs.SetString(Stored, "{\"Queue\":[]}");
		Scene.Build();
	}

	/// <summary>
	/// Reads the service's progress through LoadAchievements. The stub calls back before it
	/// returns, so the dictionary is already filled when it is returned.
	/// </summary>
	static Dictionary<string, double> Service() {
		var held = new Dictionary<string, double>();
		Social.LoadAchievements(all => { foreach(IAchievement a in all) { held[a.id] = a.percentCompleted; } });
		return held;
	}

	[Fact]
	public void QueuedOfflineIsReportedOnline() {
		Scene.Run(1);
		// The stub fails ReportProgress while NotReachable, so the report cannot reach the service
		// and is expected in the stored queue instead.
		Application.internetReachability = NetworkReachability.NotReachable;
		AchievementManager.ReportAchievement("first-win");
		Assert.Contains("first-win", PlayerPrefs.GetString(Stored));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scene.Run(6);
		Assert.Equal(100, Service()["first-win"]);
		Assert.Equal("{\"Queue\":[]}", PlayerPrefs.GetString(Stored));
	}

	[Fact]
	public void StoredQueueIsRestoredAtStartUnlessCorrupted() {
		PlayerPrefs.SetString(Stored, "{\"Queue\":[{\"identifier\":\"restored\",\"percent\":\"50\"}]}");
		Scene.Run(6);
		Assert.Equal(50, Service()["restored"]);
		Scene.Build();
		PlayerPrefs.SetString(Stored, "not json");
		Scene.Run(6);
		Assert.Empty(Service());
	}

	[Fact]
	public void IfNotCompleteSkipsACompleteAchievement() {
		// Completes "done" in the service directly, without the manager, so only the manager's
		// skip rule can keep it at 100 after the report of 50.
		Social.ReportProgress("done", 100, success => { });
		Scene.Run(1);
		AchievementManager.ReportAchievementIfNotComplete("done", 50);
		AchievementManager.ReportAchievementIfNotComplete("half", 50);
		Assert.Equal(100, Service()["done"]);
		Assert.Equal(50, Service()["half"]);
	}

	[Fact]
	public void AndroidReportsUnderTheGoogleIDAndQueuesAFailedReportAgain() {
		PlatformSettings.Instance.platform = Platform.Android;
		((AchievementManager)Object.FindObjectOfType(typeof(AchievementManager))).gameCenterToGoogleAchievementList = new[] {
			new AchievementManager.GameCenterToGoogleAchievementEntry { gameCenterID = "first-win", googleID = "google-first-win" },
		};
		Scene.Run(1);
		AchievementManager.ReportAchievement("first-win");
		AchievementManager.ReportAchievement("unmapped");
		// The service holds the Google ID and not "first-win" itself. The stub fails a report
		// whose ID is null or empty, which is how an ID missing from the list can end back in the
		// queue.
		Assert.Equal(new[] { "google-first-win" }, Service().Keys);
		Assert.Contains("unmapped", PlayerPrefs.GetString(Stored));
	}
}
