// Part of the engine stand-in, not of the engine: its handle for the start and the tests.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class EngineHost {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			// In this stub, any yielded value other than WaitForSeconds, such as a nested
			// IEnumerator, resumes the routine on the next frame, whereas Unity waits for a nested
			// routine to finish.
			if (routine.MoveNext()) routines.Add((owner, routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0));
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var due = routines.ToArray();
			routines.Clear();
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
				if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; GameObject.Send(b, "Start"); }
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
				if (b.started && b.gameObject.activeInHierarchy) GameObject.Send(b, "Update");
			foreach (var r in due) {
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) continue;
				if (Time.time >= r.until) Resume(r.owner, r.routine); else routines.Add(r);
			}
			Input.wasHeld = Input.held;
			Input.escape = false;
		}

		/// <summary>The input of the next frame; the back key lasts one frame.</summary>
		public static void NextInput(Vector3 mousePosition, bool button, bool escape = false) {
			Input.mousePosition = mousePosition;
			Input.held = button;
			Input.escape = escape;
		}

		public static void Pause(bool pause) {
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) GameObject.Send(b, "OnApplicationPause", pause);
		}

		/// <summary>A new world for a test.</summary>
		public static void Clear() {
			Social.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray()) Object.Destroy(g);
			routines.Clear();
			Time.time = 0;
			NextInput(Vector3.zero, false);
			Input.wasHeld = false;
		}
	}
}
