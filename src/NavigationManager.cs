/*
 * Keeps the stack of open screens in openScreens, with the set screen at the bottom, plus the
 * static current set, wave and lattice. OpenScreen activates the registered screen of a type,
 * pushes it, initializes it and animates it in. CloseScreen animates the top screen out, pops it
 * and refocuses the next one. Update turns Escape into the top screen's Back when two or more
 * screens are open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NavigationManager : MonoBehaviour {
	public enum ScreenType { Set, Wave, Lattice }

	private static NavigationManager s_instance;
	public static NavigationManager Instance { get { return s_instance; } }

	public static Set CurrentSet;
	public static int currentWaveIndex;
	/// <summary>-1 until a lattice is picked.</summary>
	public static int currentLatticeIndex = -1;
	public static Wave CurrentWave { get { return CurrentSet.waves[currentWaveIndex]; } }
	public static Lattice CurrentLattice {
		// For example, lattice index 2 in wave 1 reads CurrentSet.waves[1].lattices[2]; the result
		// is null with no set or a negative index.
		get { return CurrentSet == null || currentLatticeIndex < 0 ? null : CurrentWave.lattices[currentLatticeIndex]; }
	}

	public ScreenInstance[] screens;
	public List<ScreenInstance> openScreens = new List<ScreenInstance>();
	public GameObject fadedLinesForWaveAndLattice;

	private void OnEnable() {
		s_instance = this;
	}

	public void SetFadedLinesForWaveAndLattice(GameObject container) {
		fadedLinesForWaveAndLattice = container;
	}

	public ScreenInstance PreviousScreen() {
		return MyPreviousScreen(openScreens[openScreens.Count - 1]);
	}

	public ScreenInstance MyPreviousScreen(ScreenInstance screen) {
		int index = openScreens.IndexOf(screen);
		return index > 0 ? openScreens[index - 1] : null;
	}

	public void OpenScreen(ScreenType type, Action onOpened) {
		ScreenInstance screen = Array.Find(screens, s => s.screenType == type);
		screen.gameObject.SetActive(true);
		openScreens.Add(screen);
		screen.Initialize();
		screen.AnimateIn(0);
		if(onOpened != null) { onOpened(); }
	}

	/// <summary>
	/// AnimateOut runs before the removal, since a screen may ask for its previous screen as it
	/// leaves.
	/// </summary>
	public void CloseScreen() {
		ScreenInstance top = openScreens[openScreens.Count - 1];
		top.AnimateOut(0);
		openScreens.Remove(top);
		openScreens[openScreens.Count - 1].ReFocus(0);
		// The faded lines are dropped once only the bottom screen is left.
		if(openScreens.Count == 1 && fadedLinesForWaveAndLattice != null) {
			Destroy(fadedLinesForWaveAndLattice);
		}
	}

	private void Update() {
		if(!Input.GetKeyDown(KeyCode.Escape) || openScreens.Count < 2) { return; }
		ScreenInstance top = openScreens[openScreens.Count - 1];
		// backButtonBlocked keeps repeated Escapes from starting more Back routines until the next
		// AnimateIn clears it.
		if(!top.backButtonBlocked) {
			top.backButtonBlocked = true;
			top.StartCoroutine(top.Back());
		}
	}
}
