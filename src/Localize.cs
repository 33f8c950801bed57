using UnityEngine;

/// <summary>
/// The game's text is English, and the English text is its key.
/// </summary>
public static class Localize {
	public static Font font;

	public static string Get(string key) {
		return key;
	}

	public static void SetFont(TextMesh textMesh) {
		if(font != null) { textMesh.font = font; }
	}
}
