// Stand-in for the Unity engine: value types, time, input, the log, PlayerPrefs and the network state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 back => new Vector3(0, 0, -1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		/// <summary>
		/// Compares exactly; Unity's == also counts vectors within about 1e-5 of each other as
		/// equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f);
		public override string ToString() { return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"; }
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Sin(float f) => MathF.Sin(f);
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Warnings and errors print just like plain messages here, while Unity's console marks
		/// each with its level.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

	/// <summary>Strings by key in a JSON file in the working folder, written on every change.</summary>
	internal class KeyValueFile {
		readonly string path;
		internal readonly Dictionary<string, string> values;

		internal KeyValueFile(string path) {
			this.path = path;
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}

		internal void Save() {
			File.WriteAllText(path, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	public static class PlayerPrefs {
		static KeyValueFile file = new KeyValueFile("PlayerPrefs.json");
		public static bool HasKey(string key) => file.values.ContainsKey(key);
		public static string GetString(string key, string defaultValue = "") => file.values.TryGetValue(key, out string v) ? v : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => file.values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		/// <summary>
		/// Writes the file at once on each change, while Unity keeps changes in memory until Save
		/// or a normal quit.
		/// </summary>
		public static void SetString(string key, string value) { file.values[key] = value; Save(); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void DeleteAll() { file.values.Clear(); Save(); }
		public static void Save() { file.Save(); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static class Screen {
		public static int width = 1024, height = 768;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static bool held, wasHeld, escape;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// The button number is ignored, so every button reads the one held flag; Unity tracks each
		/// button apart.
		/// </summary>
		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonDown(int button) => held && !wasHeld;
		public static bool GetKeyDown(KeyCode key) => escape;
	}

	public struct Touch {
		public Vector2 position;
	}
}
