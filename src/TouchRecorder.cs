using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Records a touch from the mouse (the engine turns touches into mouse input) and raises its
/// begin, moves and end.
/// </summary>
public class TouchRecorder : MonoBehaviour {
	public class TouchRecord : List<Touch> { }

	public static event Action<TouchRecord> OnTouchBegin;
	public static event Action<TouchRecord> OnTouchMove;
	public static event Action<TouchRecord> OnTouchEnd;

	private TouchRecord record;

	private void Update() {
		Touch touch = new Touch { position = Input.mousePosition };
		if(Input.GetMouseButtonDown(0)) {
			record = new TouchRecord { touch };
			if(OnTouchBegin != null) { OnTouchBegin(record); }
		} else if(record != null) {
			record.Add(touch);
			bool ended = !Input.GetMouseButton(0);
			Action<TouchRecord> handler = ended ? OnTouchEnd : OnTouchMove;
			if(handler != null) { handler(record); }
			if(ended) { record = null; }
		}
	}
}
