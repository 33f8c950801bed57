/*
 * Shows one swatch per colour of the scheme of the current wave's first lattice. Each swatch is a
 * copy of swatchPrefab, sized from the lattice screen's squareSpacing. AnimateIn and AnimateOut
 * only switch the row on and off.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveColorPreview : MonoBehaviour {
	public GameObject swatchPrefab;
	/// <summary>A swatch's size as a part of the lattice's square spacing.</summary>
	public float swatchScale = 0.3f;
	private List<GameObject> swatches = new List<GameObject>();

	public float EstimatePreviewSize(LatticeInstance lattice) {
		return lattice.squareSpacing * swatchScale;
	}

	public void Initialize(LatticeInstance lattice) {
		// The old swatches are destroyed first, so calling Initialize again rebuilds the row
		// rather than stacking a second one.
		foreach(GameObject swatch in swatches) { Destroy(swatch); }
		swatches.Clear();
		Color[] colors = NavigationManager.CurrentWave.lattices[0].colorScheme.colors;
		float size = EstimatePreviewSize(lattice);
		for(int i = 0; i < colors.Length; i++) {
			GameObject swatch = Instantiate(swatchPrefab) as GameObject;
			swatch.transform.parent = transform;
			// A spacing of 1 and a swatchScale of 0.3 give a size of 0.3, so two colours sit at x
			// 0 and 0.36.
			swatch.transform.localPosition = new Vector3(i * size * 1.2f, 0, 0);
			swatch.transform.localScale = Vector3.one * size;
			swatch.GetComponent<Renderer>().material.color = colors[i];
			swatches.Add(swatch);
		}
	}

	public void AnimateIn(float delay) {
		gameObject.SetActive(true);
	}

	public void AnimateOut(float delay) {
		gameObject.SetActive(false);
	}
}
