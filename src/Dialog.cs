using UnityEngine;

public class Dialog : MonoBehaviour {
	/// <summary>Closes the dialog and undoes the wave line, so the wave is left.</summary>
	public void OnPressedNo() {
		Destroy(gameObject);
		(NavigationManager.Instance.PreviousScreen() as SetInstance).GetActiveWaveLine().ForceUndo();
	}
}
