/*
 * Turns touch events into a single press state and forwards each new press to the nearest active
 * Control under the touch. Each frame it also swaps the cursor texture between its up and down
 * images. Only one press is tracked: a begin while already down is ignored, and the next end
 * clears the press.
 */
using System;
using UnityEngine;

public class ControlManager : MonoBehaviour {
	
	public Boolean isDown;
	public Texture2D cursor;
	public Texture2D cursorDown;
	public Vector2 cursorHotspot;

	private bool hasFullscreenBeenPressed;
	
	private static ControlManager s_Instance = null;
	
	/// <summary>
	/// Finds the scene instance on first access and caches it; when none exists it logs and returns
	/// null.
	/// </summary>
	public static ControlManager Instance {

		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(ControlManager)) as ControlManager;
				if (s_Instance == null) { Debug.Log("Error: There needs to be exactly one ControlManager in the scene."); }
			}
			return s_Instance;
		}
	}
	
	private void OnEnable() {	
		TouchRecorder.OnTouchBegin += OnTouchBegin;
		TouchRecorder.OnTouchMove  += OnTouchMove;
		TouchRecorder.OnTouchEnd   += OnTouchEnd;
	}
	
	private void OnDisable() {
		TouchRecorder.OnTouchBegin -= OnTouchBegin;
		TouchRecorder.OnTouchMove  -= OnTouchMove;
		TouchRecorder.OnTouchEnd   -= OnTouchEnd;
	}
	
	private void Update () {
		if(cursor == null) { return; }
		Cursor.SetCursor(isDown ? cursorDown : cursor, cursorHotspot, CursorMode.Auto);
	}
	
	private void OnTouchBegin(TouchRecorder.TouchRecord touchRecord) {
		if(isDown) { return; }
		isDown = true;
		Control touchedControl = TouchedControl(touchRecord);
		if(touchedControl != null) {
			touchedControl.OnTouchBegin(touchRecord);
		}
	}
	
	private void OnTouchMove(TouchRecorder.TouchRecord touchRecord) {
		if(!isDown) { return; }
	}
	
	private void OnTouchEnd(TouchRecorder.TouchRecord touchRecord) {
		if(!isDown) { return; }
		isDown = false;
	}

	public Control TouchedControl(TouchRecorder.TouchRecord touchRecord) {
		// Uses only the record's first touch point, casting from the main camera out to its far
		// clip plane against layer mask 512.
		Ray ray = Camera.main.ScreenPointToRay(touchRecord[0].position);	
		RaycastHit[] hits = Physics.RaycastAll(ray, Camera.main.farClipPlane, 512);
		
		// RaycastAll returns hits in no set order, so sorting by distance lets the nearest active
		// Control win over ones behind it.
		System.Array.Sort(hits, delegate(RaycastHit x, RaycastHit y) { return x.distance.CompareTo(y.distance); });
		
		foreach(RaycastHit hit in hits) {
			Control touchedControl = hit.transform.gameObject.GetComponent<Control>();
			if(touchedControl != null && touchedControl.isActive) {
				return touchedControl;
			}
		}
		return null;
	}
}
