using UnityEngine;

public class LineController : MonoBehaviour {
	public static LineController globalActiveLine;
	public Button undoLineButton;

	/// <summary>Undoes the line, which closes the wave screen it opened.</summary>
	public void ForceUndo() {
		NavigationManager.Instance.CloseScreen();
	}
}
