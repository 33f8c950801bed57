// Stand-in for the cloud's key-value store, a server: strings by key in Cloud.json in the working folder, so that they
// last between runs and the file can be handed to a fresh folder as another device's cloud.
using UnityEngine;

public static class CloudStore {
	static KeyValueFile file = new KeyValueFile("Cloud.json");
	public static string GetString(string key) => file.values.TryGetValue(key, out string value) ? value : null;
	public static void SetString(string key, string value) { file.values[key] = value; file.Save(); }
}
