/*
 * Reports achievement progress to the platform social service and keeps reports it can't send yet
 * in a queue saved to PlayerPrefs. Achievements count as available only when the network is
 * reachable, the local user is authenticated, an instance is enabled and the achievement list has
 * loaded. Until then, Update tries to authenticate at most once an hour and reloads the
 * achievement list every five seconds. Once achievements are available, it sends one queued report
 * every five seconds. The static report methods work through the single enabled instance held in
 * s_instance, and on Android each identifier is translated to its Google ID through the inspector
 * list.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{
	private static AchievementManager s_instance = null;
	
	[Serializable]
	public class GameCenterToGoogleAchievementEntry {
		public string gameCenterID;
		public string googleID;
	}
	/// <summary>
	/// Inspector table pairing Game Center IDs with Google IDs; lookups take the first entry whose
	/// gameCenterID matches.
	/// </summary>
	public GameCenterToGoogleAchievementEntry[] gameCenterToGoogleAchievementList;
	
	/// <summary>
	/// Static, so reports queued while no instance is enabled are kept; ReadAchievementQueue
	/// replaces the whole list with the saved queue at Start.
	/// </summary>
	private static List<AchievementReport> queuedAchievements = new List<AchievementReport>();
	/// <summary>
	/// Stays null until the first LoadAchievements callback, and while it is null
	/// AchievementsAvailable stays false.
	/// </summary>
	private IAchievement[] retrievedAchievements;
	
	private float checkConnectionFrequency     = 3600; // Every hour.
	private float retrieveAchievementsFrequency = 5; // Every five seconds. 
	private float queueReportFrequency         = 5; // Every five seconds.
	/// <summary>
	/// These timers start at zero, so the first unavailable frame tries authentication or loading
	/// at once rather than after a full interval.
	/// </summary>
	private float checkConnectionTimer;
	private float retrieveAchievementsTimer;
	private float queueReportTimer;
	
	public static bool IsPlayerAuthenticated {
		get {
			return Social.localUser.authenticated;
		}
	}
	
	public static bool AchievementsAvailable {
		get {
			if (Application.internetReachability == NetworkReachability.NotReachable) { return false; }
			return IsPlayerAuthenticated && s_instance != null && s_instance.retrievedAchievements != null;
		}
	}
	
	/// <summary>
	/// Counter persisted across sessions in PlayerPrefs and raised by one on each authentication
	/// attempt.
	/// </summary>
	private int checkConnectionAttempts {
		get { return PlayerPrefs.GetInt("checkConnectionAttempts", 0); }
		set { PlayerPrefs.SetInt("checkConnectionAttempts", value); }
	}
		
	private void OnEnable()
	{
		s_instance = this;
	}
	
	private void OnDisable()
	{
		s_instance = null;
	}
	
	private IEnumerator Start () {
		ReadAchievementQueue();
		yield break;
	}
	
	private void Update () {
		if(!AchievementsAvailable) {
			checkConnectionTimer -= Time.deltaTime;
			retrieveAchievementsTimer -= Time.deltaTime;
			if(!IsPlayerAuthenticated && checkConnectionTimer <= 0) {
				checkConnectionTimer = checkConnectionFrequency;
				Debug.Log("Attempting Achievements Validation");
				AttemptValidation();
			}
			// The achievement list is only requested after authentication succeeds, and the
			// request repeats until the callback stores a list.
			if(IsPlayerAuthenticated && retrieveAchievementsTimer <= 0) {
				retrieveAchievementsTimer = retrieveAchievementsFrequency;
				Social.LoadAchievements(achievements => retrievedAchievements = achievements);
			}
		} else if(queuedAchievements != null && queuedAchievements.Count > 0) {
			queueReportTimer -= Time.deltaTime;
			if(queueReportTimer <= 0) {
				queueReportTimer = queueReportFrequency;
				AttemptToReportNextQueuedAchievement();
			}
		}
	}
	
	private string GameCenterToGoogleAchievementID(string gameCenterID) {
		// No matching entry gives null, which ServiceAchievementID passes on unchanged.
		GameCenterToGoogleAchievementEntry entry = Array.Find(gameCenterToGoogleAchievementList, obj => obj.gameCenterID == gameCenterID);
		if(entry == null) { return null; }
		return entry.googleID;
	}
	
	private static string ServiceAchievementID(string identifier) {
		// Needs s_instance on Android, since the lookup table lives on the instance; an identifier
		// missing from the table becomes null.
		return PlatformSettings.Instance.platform == Platform.Android ? s_instance.GameCenterToGoogleAchievementID(identifier) : identifier;
	}
	
	public static void ReportAchievementIfNotComplete(string identifier, float percent = 100.0f)
	{
		// Returns early only when the loaded list holds a completed achievement with the
		// translated ID; while unavailable, it falls through and the report is queued.
		if(AchievementsAvailable && Array.Exists(s_instance.retrievedAchievements, a => a.completed && a.id == ServiceAchievementID(identifier))) { return; }
		ReportAchievement(identifier, percent);
	}
	
	public static void ReportAchievement(string identifier, float percent = 100.0f)
	{
		if(!AchievementsAvailable) {
			Debug.Log("Queueing Achievement");
			QueueAchievement(identifier, percent);
		} else {
			// A failed report is appended again at the end of the queue rather than being dropped.
			Social.ReportProgress(ServiceAchievementID(identifier), percent, success => {
				if(!success) { QueueAchievement(identifier, percent); }
			});
		}
	}
	
	private void AttemptValidation() {
		checkConnectionAttempts++;
		Social.localUser.Authenticate(success => Debug.Log("Achievements Validation " + (success ? "succeeded" : "failed")));
	}
	
	private void AttemptToReportNextQueuedAchievement() {
		if(!AchievementsAvailable) { return; }
		// The entry is removed before it is reported, so a failing report is re-appended by the
		// callback and cycles to the back instead of blocking the queue head.
		AchievementReport achievement = queuedAchievements[0];
		queuedAchievements.RemoveAt(0);
		ReportAchievement (achievement.identifier, achievement.percent);
		WriteAchievementQueue();
	}
	
	private static void WriteAchievementQueue() {
		ArrayList encodingQueue = new ArrayList(queuedAchievements.Count);
		foreach(AchievementReport aR in queuedAchievements) {
			encodingQueue.Add(aR.ToHashtable());
		}
		
		Hashtable hT = new Hashtable(1);
		hT.Add("Queue", encodingQueue);
		
		// Saved shape is a table whose "Queue" entry is a list of identifier/percent tables; Save
		// flushes PlayerPrefs immediately so the queue survives a crash.
		PlayerPrefs.SetString("Queued Achievements", MiniJSON.jsonEncode(hT));
		PlayerPrefs.Save();
	}
	
	private static void ReadAchievementQueue() {
		if(!PlayerPrefs.HasKey("Queued Achievements")) { return; }
		// Undecodable text, or a table with no "Queue" entry, is logged and leaves the in-memory
		// queue as it was.
		Hashtable hT = MiniJSON.jsonDecode(PlayerPrefs.GetString("Queued Achievements")) as Hashtable;
		if(hT == null || !hT.ContainsKey("Queue")) {
			Debug.Log("Achievement queue appears to be corrupted.");
			return;
		}
		ArrayList readQueue = hT["Queue"] as ArrayList;
		queuedAchievements = new List<AchievementReport>(readQueue.Count);
		foreach(Hashtable hT2 in readQueue) {
			Debug.Log("Adding New Data [ReadAchievementQueue()]");
			queuedAchievements.Add(new AchievementReport(hT2));
		}
	}
	
	private static void QueueAchievement(string identifier, float percent) {
		queuedAchievements.Add(new AchievementReport(identifier, percent));
		WriteAchievementQueue();
	}
	
	private class AchievementReport {
		public string identifier;
		public float percent;
		public AchievementReport() {}
		
		public AchievementReport(string id, float per) {
			identifier = id;
			percent = per;
		}
		
		public AchievementReport(Hashtable data) {
			if(data.ContainsKey("identifier")) { identifier    = data["identifier"] as string; }
			// Percent is stored as text by ToHashtable, so it is parsed back with float.Parse.
			if(data.ContainsKey("percent"))    { percent = float.Parse(data["percent"] as string); }
		}
		
		public Hashtable ToHashtable() {
			Hashtable hT = new Hashtable();
			hT.Add("identifier", identifier);
			hT.Add("percent",    percent.ToString());
			return hT;
		}
	}
}
