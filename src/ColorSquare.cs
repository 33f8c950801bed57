/*
 * Grows or shrinks its object between zero and full scale over bloopDuration seconds after a
 * delay, one coroutine per call. It raises ColorSquareBloopedOut when a shrink ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class ColorSquare : MonoBehaviour {
	public static event Action ColorSquareBloopedOut;
	public EffectsMesh number;
	public float bloopDuration = 0.15f;

	public void BloopIn(float delay) {
		StartCoroutine(Bloop(delay, Vector3.zero, Vector3.one));
	}

	public void BloopOut(float delay) {
		StartCoroutine(Bloop(delay, Vector3.one, Vector3.zero));
	}

	private IEnumerator Bloop(float delay, Vector3 from, Vector3 to) {
		transform.localScale = from;
		yield return new WaitForSeconds(delay);
		for(float timer = 0; timer < bloopDuration; timer += Time.deltaTime) {
			transform.localScale = Vector3.Lerp(from, to, timer / bloopDuration);
			yield return null;
		}
		transform.localScale = to;
		// Only BloopOut ends at zero scale, so only it raises the event.
		if(to == Vector3.zero && ColorSquareBloopedOut != null) { ColorSquareBloopedOut(); }
	}
}
