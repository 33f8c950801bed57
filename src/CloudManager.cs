/*
 * Keeps lattice progress in step between PlayerPrefs and a cloud key-value store, and does nothing
 * on MiscStandalone. A merge runs on enable, whenever a lattice finishes, and on resume after a
 * pause. It reads each lattice's local progress grouped by set, parses the cloud string, keeps the
 * higher value per lattice, and writes the result to the lattices and back to the cloud. Progress
 * travels as text of the form setName=digits joined by '&', one digit per lattice in wave order.
 * NewCloudDataProgressReceived fires after each commit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class CloudManager : MonoBehaviour {
	
	private string rawCloudProgressStatus;
	
	private Dictionary<string, List<int>> cloudProgressDictionary = new Dictionary<string, List<int>>();
	private Dictionary<string, List<int>> localProgressDictionary = new Dictionary<string, List<int>>();
	private Dictionary<string, List<int>> mergedDictionary = new Dictionary<string, List<int>>();
	
	private string mergedDataString;
	/// <summary>
	/// The last merged string, checked in MergeAndCommit: an unchanged merge commits nothing, while
	/// the first merge in a session always commits because this starts null.
	/// </summary>
	private string previousMergedDataString;
	
	/// <summary>
	/// Set on pause so that only a resume following a pause starts a new merge.
	/// </summary>
	private bool isWaitingForCloudUpdateAtUnPause = false;
	
	public static event System.Action NewCloudDataProgressReceived;
	private const string cloudProgressKey = "Progress";
	
	private void OnEnable() {
		if(PlatformSettings.Instance.platform == Platform.MiscStandalone) {
			return;
		}
		LatticeInstance.LatticeFinished += HandleLevelFinished;
		BeginCloudMerge();
	}

	private void OnDisable() {
		if(PlatformSettings.Instance.platform == Platform.MiscStandalone) { return; }
		LatticeInstance.LatticeFinished -= HandleLevelFinished;
	}
	
	private void OnApplicationPause(bool pause) {
		if(PlatformSettings.Instance.platform == Platform.MiscStandalone) {
			return;
		}
		if(pause) {
			isWaitingForCloudUpdateAtUnPause = true;
		} else if(isWaitingForCloudUpdateAtUnPause) {
			isWaitingForCloudUpdateAtUnPause = false;
			BeginCloudMerge();
		}
	}
	
	public void BeginCloudMerge() {
		if(PlatformSettings.Instance == null ||
			PlatformSettings.Instance.platform == Platform.MiscStandalone) {
			return;
		}
		rawCloudProgressStatus = CloudStore.GetString(cloudProgressKey);
		MergeAndCommit();
	}
	
	private void HandleLevelFinished(LatticeStatus status) {
		BeginCloudMerge();
	}
	
	private void FillLocalProgessDictionary() {
		if(PlatformSettings.Instance.platform == Platform.MiscStandalone) {
			return;
		}
		localProgressDictionary.Clear();
		foreach(Set set in SetManager.Instance.sets) {
			var dataList = new List<int>();
			
			foreach(Wave wave in set.waves) {
				foreach(Lattice lattice in wave.lattices) {
					// Lattices are listed wave by wave in wave order; MergeAndCommit walks the
					// same order when applying merged values, so the two loops must stay aligned.
					dataList.Add(PlayerPrefs.GetInt(lattice.key, 0));
				}
			}
			localProgressDictionary.Add(set.setName, dataList);
		}
	}
	
	private void FillCloudProgressDictionary() {
		if(PlatformSettings.Instance.platform == Platform.MiscStandalone) {
			return;
		}
		var data = new Dictionary<string, List<int>>();
		// Returning here skips the assignment below, so the dictionary parsed on an earlier merge
		// stays in use.
		if(rawCloudProgressStatus == null || rawCloudProgressStatus == string.Empty) {
			Debug.LogWarning("rawCloudProgressStatus is null or empty");
			return;
		}
		var splitList = new List<string>(rawCloudProgressStatus.Split(new string[] {"&"}, StringSplitOptions.RemoveEmptyEntries));

		foreach(string str in splitList) {
			// A count of 2 keeps any later '=' inside the value; for example "Alpha=2010" gives
			// key "Alpha" and progress [2,0,1,0].
			var progressSet = str.Split(new string[]{"="}, 2, StringSplitOptions.None);
			var progress = progressSet[1];
			var statusArray = new List<int>();

			foreach(char c in progress) {
				statusArray.Add((int)char.GetNumericValue(c));
			}
			data.Add(progressSet[0], statusArray);
		}
		
		cloudProgressDictionary = data;
	}
	
	// Additive means that all progress is merged and then all takes on any data in the local data.
	private void FillMergedStatusDictionaryAdditively () {
		if(PlatformSettings.Instance.platform == Platform.MiscStandalone) { return; }
		previousMergedDataString = mergedDataString;
		var mDict = new Dictionary<string, List<int>>();
		
		foreach(var kvp in localProgressDictionary) {
			if(cloudProgressDictionary.ContainsKey(kvp.Key)) {
				var cDL = cloudProgressDictionary[kvp.Key];
				var mDL = new List<int>();
				
				// A set whose cloud and local lattice counts differ is left out of the merged
				// dictionary, so neither side is updated for it.
				if(cDL.Count != kvp.Value.Count) {
					Debug.LogError("CloudManager: Lattice count does not match in set " + kvp.Key + ".  Aborting.");
				} else {
					for(int i = 0; i < kvp.Value.Count; i++) {
						// Per-lattice maximum; for example cloud [2,0,1] and local [1,1,0] merge
						// to [2,1,1].
						mDL.Add(Mathf.Max(cDL[i], kvp.Value[i]));
					}
					mDict.Add(kvp.Key, mDL);
				}
			} else {
				// If we don't have data for this key then simple add it! Sum of parts.
				mDict.Add(kvp.Key, kvp.Value);
			}
		}
		
		// Second iteration to add extra sets that are only on the cloud!
		foreach(var kvp in cloudProgressDictionary) {
			if(!localProgressDictionary.ContainsKey(kvp.Key)) {
				// Simple add what you wouldn't take in!
				mDict.Add(kvp.Key, kvp.Value);
			}
		}

		// Encode
		var sB = new StringBuilder();
		foreach(var kvp in mDict) {
			sB.Append(kvp.Key);
			sB.Append("=");
			foreach(int progressCounter in kvp.Value) {
				sB.Append(progressCounter);
			}
			sB.Append("&");
		}
		// Drops the trailing separator, turning "Alpha=211&Beta=00&" into "Alpha=211&Beta=00".
		sB.Remove(sB.Length - 1, 1);
		
		mergedDictionary = mDict;
		mergedDataString = sB.ToString();
	}
	
	private void MergeAndCommit() {
		if(PlatformSettings.Instance.platform == Platform.MiscStandalone) {
			return;
		}
		FillLocalProgessDictionary();
		FillCloudProgressDictionary();
		FillMergedStatusDictionaryAdditively();
		if(mergedDataString == null || mergedDataString.Equals(previousMergedDataString)) {
			return;
		}
		
		foreach(Set set in SetManager.Instance.sets) {
			// A set left out of the merge for a lattice count mismatch keeps its local progress.
			List<int> mergedProgressList;
			if(!mergedDictionary.TryGetValue(set.setName, out mergedProgressList)) { continue; }
			int progressCounter = 0;
			foreach(Wave wave in set.waves) {
				foreach(Lattice lattice in wave.lattices) {
					// Writes back each merged value, which can raise a lattice's local status to
					// the cloud value.
					lattice.UpdateStatusWithInt(mergedProgressList[progressCounter]);
					progressCounter++;
				}
			}
		}
		CloudStore.SetString(cloudProgressKey, mergedDataString);
		// Listeners such as WaveInstance refresh their displayed squares here.
		if(NewCloudDataProgressReceived != null) { NewCloudDataProgressReceived(); }
	}
}
