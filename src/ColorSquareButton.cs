/*
 * A grid square that Initialize binds to one lattice of the current set and colours by that
 * lattice's stored status. On a touch begin it raises LatticeSelected with its lattice, and it
 * animates through its ColorSquare child.
 */
using UnityEngine;
using System;

public class ColorSquareButton : Control {
	public static event Action<Lattice> LatticeSelected;
	public ColorSquare myColorSquare;
	private Color maxColor;
	private Lattice lattice;

	public void Initialize(Color maxColor, int waveIndex, int latticeIndex) {
		this.maxColor = maxColor;
		lattice = NavigationManager.CurrentSet.waves[waveIndex].lattices[latticeIndex];
		ChangeState(0);
	}

	/// <summary>Grey while unsolved, the wave's maximum colour once solved.</summary>
	public void ChangeState(float delay) {
		// An absent key reads as 0, which is Unsolved; any other stored value colours the square
		// maxColor.
		bool unsolved = PlayerPrefs.GetInt(lattice.key, 0) == (int)LatticeStatus.Unsolved;
		myColorSquare.GetComponent<Renderer>().material.color = unsolved ? Color.grey : maxColor;
	}

	public void AnimateIn(float delay) {
		myColorSquare.BloopIn(delay);
	}

	/// <summary>The selected square goes last.</summary>
	public void AnimateOut(bool isSelected) {
		myColorSquare.BloopOut(isSelected ? 0.2f : 0);
	}

	public override void OnTouchBegin(TouchRecorder.TouchRecord touchRecord) {
		if(LatticeSelected != null) { LatticeSelected(lattice); }
	}
}
