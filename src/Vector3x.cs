using UnityEngine;

public static class Vector3x {
	/// <summary>Lerps with a sine ease-out.</summary>
	public static Vector3 Sinerp(Vector3 start, Vector3 end, float value) {
		return Vector3.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
}
