using UnityEngine;

/// <summary>
/// Moves the camera between screens; the camera stays still in this part.
/// </summary>
public class CameraMover : MonoBehaviour {
	public bool isMoving;
}
