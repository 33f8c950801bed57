/*
 * Reads and writes the text of a TextMesh and fades the material alpha of the Renderer on the same
 * object from 0 to 1 over a duration.
 */
using UnityEngine;
using System.Collections;

public class EffectsMesh : MonoBehaviour {
	public string Text {
		get { return GetComponent<TextMesh>().text; }
		set { GetComponent<TextMesh>().text = value; }
	}

	public float alpha {
		get { return GetComponent<Renderer>().material.color.a; }
		set {
			Material material = GetComponent<Renderer>().material;
			material.color = new Color(material.color.r, material.color.g, material.color.b, value);
		}
	}

	public void Hide() {
		alpha = 0;
	}

	public void FadeIn(float duration) {
		StartCoroutine(Fade(duration));
	}

	private IEnumerator Fade(float duration) {
		for(float timer = 0; timer < duration; timer += Time.deltaTime) {
			alpha = timer / duration;
			yield return null;
		}
		// The loop stops short of 1, so 1 is set last; a zero duration jumps straight to 1.
		alpha = 1;
	}
}
