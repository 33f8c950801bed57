using UnityEngine;
using System;

/// <summary>
/// The lattice screen; the puzzle itself is not in this part.
/// </summary>
public class LatticeInstance : ScreenInstance {
	public static event Action<LatticeStatus> LatticeFinished;
	public float squareSpacing = 1;
	/// <summary>Every grid is scaled to the width of a grid of this size.</summary>
	public int referenceSize = 3;

	/// <summary>The bottom-left square of a size x size grid centred on the origin.</summary>
	public Vector3 GetFirstSquarePosition(int size) {
		float half = (size - 1) * squareSpacing / 2;
		return new Vector3(-half, -half, 0);
	}

	public float GetScaleFactor(int size) {
		return (float)referenceSize / size;
	}
}
