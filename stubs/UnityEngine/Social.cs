// Stand-in for the engine's Social API, a sign-in and achievement service: it keeps reported progress in memory;
// sign-in and reports fail while the device is offline, and a report without an achievement ID fails.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }
	public interface IAchievement { string id { get; } double percentCompleted { get; } bool completed { get; } }
}

namespace UnityEngine {
	public static class Social {
		static Dictionary<string, double> progress = new Dictionary<string, double>();
		static LocalUser user = new LocalUser();
		static bool Online => Application.internetReachability != NetworkReachability.NotReachable;
		public static ILocalUser localUser => user;

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			bool success = Online && !string.IsNullOrEmpty(achievementID);
			if (success) Social.progress[achievementID] = progress;
			callback(success);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback) {
			callback(progress.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray());
		}

		internal static void Clear() {
			progress.Clear();
			user.authenticated = false;
		}

		class LocalUser : ILocalUser {
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback) { callback(authenticated = Online); }
		}

		class Achievement : IAchievement {
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed => percentCompleted >= 100;
		}
	}
}
