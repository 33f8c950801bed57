/*
 * Shows the lattices of one wave as a grid of color square buttons. It builds the grid in
 * Initialize, animates it in and out, and opens the lattice screen when a square is chosen.
 * Initialize must run before AnimateIn, which indexes into the buttons it created; ReFocus calls
 * them in that order. Leaving by selection or back waits until every square has reported a
 * blooped-out event, counted in bloopedOutCount, then destroys the buttons and deactivates the
 * object. backButtonBlocked rejects selections while animations run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveInstance : ScreenInstance {

	public EffectsMesh title;
	public EffectsMesh wave;
	public ColorSquareButton colorSquareButtonPrefab;
	public GameObject fadedLinePrefab;
	public LatticeInstance latticeInstancePrefab;
	public WaveColorPreview waveColorPreviewUI;
	public Button inputBlocker;
	public GameObject sellSetDialog;
	public GameObject fullVersionDialog;
	/// <summary>
	/// Set when AnimateIn opens a purchase or full-version dialog; Back then answers the dialog
	/// with OnPressedNo instead of undoing the wave line.
	/// </summary>
	private GameObject instantiatedDialog;
	
	public float appearDuration = 1.0f;
	private float delayBetweenSquareAnimateIn = 0.1f;
	
	private List<ColorSquareButton> instantiatedColorSquareButtons = new List<ColorSquareButton>();
	/// <summary>
	/// Zero means not yet captured; later Initialize calls restore this before applying the wave's
	/// scale factor, so the scaling does not compound.
	/// </summary>
	private Vector3 originalScale = Vector3.zero;
	/// <summary>
	/// Reset in Initialize and compared against the wave's lattice count to know when every square
	/// has finished animating out.
	/// </summary>
	private int bloopedOutCount = 0;
	
	private void OnEnable() {
		ColorSquareButton.LatticeSelected += LatticeSelectedHandler;
		ColorSquare.ColorSquareBloopedOut += ColorSquareBloopedOut;
		CloudManager.NewCloudDataProgressReceived += HandleCloudUpdate;
		screenType = NavigationManager.ScreenType.Wave;
	}

	private void OnDisable() {
		ColorSquareButton.LatticeSelected -= LatticeSelectedHandler;
		ColorSquare.ColorSquareBloopedOut -= ColorSquareBloopedOut;
		CloudManager.NewCloudDataProgressReceived -= HandleCloudUpdate;
	}

	public override IEnumerator Back () {
		// Waits until the camera stops moving and no line is being drawn before handling back.
		while(Camera.main.GetComponent<CameraMover>().isMoving || LineController.globalActiveLine != null) {
			yield return null;
		}
		if(instantiatedDialog != null) {
			instantiatedDialog.BroadcastMessage("OnPressedNo");
		} else {
			SetInstance previousScreen = NavigationManager.Instance.PreviousScreen().GetComponent<SetInstance>();
			previousScreen.waveLines[NavigationManager.currentWaveIndex].ForceUndo();
		}
		// Keeps back blocked for about half a second while the undo or dialog response plays out.
		yield return new WaitForSeconds(0.51f);
		backButtonBlocked = false;
	}

	public override void Initialize() {
		StrataSoundManager.allowSquareBloops = false;
		bloopedOutCount = 0;
		
		if(originalScale == Vector3.zero) {
			originalScale = transform.localScale;
		}
		if(originalScale != transform.localScale) {
			transform.localScale = originalScale;
		}
		
		Wave[] allWaves = NavigationManager.CurrentSet.waves;
		Wave currentWave = allWaves[NavigationManager.currentWaveIndex];
		// The wave's highlight color is the last color in its first lattice's color scheme.
		Color currentWaveMaxColor = allWaves[NavigationManager.currentWaveIndex].lattices[0].colorScheme.colors[allWaves[NavigationManager.currentWaveIndex].lattices[0].colorScheme.colors.Length-1];
		int waveSize = currentWave.size;
		
		// Example: size 2 gives 4, clamped to 9, so squares start 1/9 second apart; size 5 gives
		// 25, clamped to 20, so 25 squares start 0.05 seconds apart and the last begins after 1.2
		// seconds.
		delayBetweenSquareAnimateIn = appearDuration / Mathf.Clamp(waveSize*waveSize, 9, 20);
		Vector3 firstPosition = latticeInstancePrefab.GetFirstSquarePosition(waveSize);
		float offset = latticeInstancePrefab.squareSpacing;
		
		for(int i = 0; i < waveSize; i++) {
			for(int j = 0; j < waveSize; j++) {
				ColorSquareButton tmpBox = Instantiate(colorSquareButtonPrefab) as ColorSquareButton;
				tmpBox.transform.parent = transform;
				tmpBox.myColorSquare.number.Text = (j + i * waveSize).ToString();
				// Row-major index j + i*size matches the wave's lattice order, with row 0 at the
				// top; for size 3, index 2 sits at (2*offset, 2*offset) from the bottom-left
				// firstPosition.
				tmpBox.transform.localPosition = firstPosition + new Vector3(j * offset, (waveSize - 1 - i) * offset, 0);
				tmpBox.Initialize(currentWaveMaxColor, NavigationManager.currentWaveIndex, j + i * waveSize);
				
				instantiatedColorSquareButtons.Add(tmpBox);
			}
		}
		// The faded line container is built only once and stored on NavigationManager; later
		// visits reuse it.
		if(NavigationManager.Instance.fadedLinesForWaveAndLattice == null) {
			GameObject tmp = new GameObject("Faded Line Container");
			// Subtracting Vector3.back moves the container 0.015 units along +z from this screen.
			tmp.transform.position = transform.position - Vector3.back*0.015f;
			NavigationManager.Instance.SetFadedLinesForWaveAndLattice(tmp);
			// For each index, one line is placed that many steps along x and another, rotated by
			// -90 degrees, that many steps along y.
			for (int i = 0; i < NavigationManager.CurrentSet.waves[NavigationManager.currentWaveIndex].size; i++) {
				GameObject hLine = Instantiate(fadedLinePrefab) as GameObject;
				hLine.transform.parent = tmp.transform;
				hLine.transform.localPosition = new Vector3(firstPosition.x + i * offset, firstPosition.y, 0);
				
				GameObject vLine = Instantiate(fadedLinePrefab) as GameObject;
				vLine.transform.parent = tmp.transform;
				vLine.transform.localPosition = new Vector3(firstPosition.x, firstPosition.y + i * offset, 0);
				vLine.transform.Rotate(new Vector3(0,0,-90));
			}
			tmp.transform.localScale *= latticeInstancePrefab.GetScaleFactor(waveSize);
			tmp.BroadcastMessage("Hide");
			// Lines are hidden first so the fade runs from invisible over 0.4 seconds.
			tmp.BroadcastMessage("FadeIn", 0.4f);
		}
		
		transform.localScale = originalScale * latticeInstancePrefab.GetScaleFactor(waveSize);
		// The grid scale applies only in x and y; z is held at 1.
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
		
		if(waveColorPreviewUI != null) {
			Vector3 origin = firstPosition;
			Vector3 offsetVector = new Vector3(offset, offset, 0) * 1.1f;
			// Preview size is converted into grid steps, so the preview sits diagonally below and
			// left of the bottom-left square, 1.1 steps per unit of its size.
			float colorPreviewSize = waveColorPreviewUI.EstimatePreviewSize(latticeInstancePrefab) / offset / latticeInstancePrefab.GetScaleFactor(waveSize);
			waveColorPreviewUI.transform.localPosition = origin - offsetVector * colorPreviewSize;
			
			Vector3 initialScale = waveColorPreviewUI.transform.localScale;
			Vector3 lossyScale = waveColorPreviewUI.transform.lossyScale;
			// Dividing by the lossy scale brings the preview's world scale to about one on each
			// axis, undoing the grid scale just applied.
			waveColorPreviewUI.transform.localScale = new Vector3(initialScale.x / lossyScale.x, initialScale.y / lossyScale.y, initialScale.z / lossyScale.z);
			waveColorPreviewUI.Initialize(latticeInstancePrefab);
		}

		Localize.SetFont(wave.GetComponent<TextMesh>());
		wave.Text = Localize.Get("Wave") + " " + (NavigationManager.currentWaveIndex + 1).ToString();
		// Unparenting, resetting to unit scale and reparenting keeps the text at world scale one,
		// because setting a Transform's parent preserves its world transform.
		wave.transform.parent = null;
		wave.transform.localScale = Vector3.one;
		wave.transform.parent = transform;
		
		Localize.SetFont(title.GetComponent<TextMesh>());
		title.Text = Localize.Get(NavigationManager.CurrentSet.setName);
		title.transform.parent = null;
		title.transform.localScale = Vector3.one;
		title.transform.parent = transform;
		
		LatticeHintState.ClearHintState();
	}

	public override void AnimateIn (float delay) {
		backButtonBlocked = true;
		waveColorPreviewUI.AnimateIn(delay);

		int waveSize = NavigationManager.CurrentSet.waves[NavigationManager.currentWaveIndex].size;
		for(int i = 0; i < waveSize; i++) {
			for(int j = 0; j < waveSize; j++) {
				// Each square starts after the shared delay plus its index times the per-square
				// gap.
				instantiatedColorSquareButtons[j + i * waveSize].AnimateIn(delay + (j + i * waveSize) * delayBetweenSquareAnimateIn);
			}
		}

		StartCoroutine(AnimateInHelper(delay));
		
		// The trial lock dialog takes precedence over the level-pack sale dialog; either is placed
		// 2 units toward the camera, in front of the grid.
		if (PlatformSettings.IsTrialVersion && PlatformSettings.IsLockedForTrial) {
			instantiatedDialog = Instantiate(fullVersionDialog) as GameObject;
			instantiatedDialog.transform.position = transform.position - Vector3.forward*2;
		} else if(PlatformSettings.AreLevelPacksPurchasable && !NavigationManager.CurrentWave.AllPurchased) {
			instantiatedDialog = Instantiate(sellSetDialog) as GameObject;
			instantiatedDialog.transform.position = transform.position - Vector3.forward*2;
		}
	}
	
	private IEnumerator AnimateInHelper(float delay) {
		title.alpha = 0;
		wave.alpha = 0;
		// The title and wave labels slide in from 3 units left of their targets, which are set
		// just above the undo button of the previous screen's active wave line.
		LineController activeWaveLine = (NavigationManager.Instance.MyPreviousScreen(this) as SetInstance).GetActiveWaveLine();
		
		Vector3 titleEndPos = activeWaveLine.undoLineButton.transform.position + Vector3.up*0.65f + Vector3.left*0.25f;
		Vector3 titleStartPos = titleEndPos - Vector3.right*3;
		
		Vector3 waveEndPos = activeWaveLine.undoLineButton.transform.position + Vector3.up*0.35f + Vector3.left*0.25f;
		Vector3 waveStartPos = waveEndPos - Vector3.right*3;

		yield return new WaitForSeconds(delay);
		StrataSoundManager.Instance.PlayWaveAppearSting();
		
		float duration = 0.3f;
		float freq = 1.0f/60.0f;

		// Steps of 1/60 second over 0.3 seconds give about 18 frames of fade and eased slide; the
		// values are forced to full alpha afterward, since the loop stops short of 1.
		for(float timer = 0; timer < duration; timer += freq) {
			float sequence = timer / duration;
			
			title.alpha = sequence;
			title.transform.position = Vector3x.Sinerp(titleStartPos, titleEndPos, sequence);
			
			wave.alpha = sequence;
			wave.transform.position = Vector3x.Sinerp(waveStartPos, waveEndPos, sequence);
			
			yield return new WaitForSeconds(freq);
		}
		title.alpha = 1;
		wave.alpha = 1;
		backButtonBlocked = false;
	}

	public override void AnimateOut(float delay) {
		backButtonBlocked = true;
		waveColorPreviewUI.AnimateOut(0);
		StartCoroutine(AnimateOutHelper());
	}
	
	public override void ReFocus (float delay) {
		gameObject.SetActive(true);
		Initialize();
		AnimateIn(delay);
		LatticeHintState.ClearHintState();
		inputBlocker.IsActive = false;
	}

	private IEnumerator AnimateOutHelper() {
		NavigationManager.Instance.PreviousScreen().GetComponent<SetInstance>().HideNavStripe(NavigationManager.currentWaveIndex);
		StartCoroutine(AnimateOutTitle());
		// Every square animates out as unselected, and the wait below ends when all lattices have
		// bloopped out.
		foreach(ColorSquareButton button in instantiatedColorSquareButtons) {
			button.AnimateOut(false);
		}
		while(bloopedOutCount < NavigationManager.CurrentSet.waves[NavigationManager.currentWaveIndex].lattices.Length) {
			yield return null;
		}
		ClearSquares();
	}
	
	private IEnumerator AnimateOutTitle() {
		title.alpha = 0;
		wave.alpha = 0;
		
		float duration = 0.3f;
		float freq = 1.0f/60.0f;
		
		for(float timer = 0; timer < duration; timer += freq) {
			float sequence = 1.0f - (timer / duration);
			title.alpha = sequence;
			wave.alpha = sequence;
			yield return new WaitForSeconds(freq);
		}
		
		title.alpha = 1;
		wave.alpha = 1;
	}

	public void LatticeSelectedHandler(Lattice lattice) {
		if(backButtonBlocked) {
			return;
		}
		// Input and back stay blocked until the lattice screen opens; the selected square animates
		// out differently from the rest.
		inputBlocker.IsActive = true;
		backButtonBlocked = true;
		int currentWaveIndex = NavigationManager.currentWaveIndex;
		// Stays -1 when the lattice is not in the current wave.
		int squareIndex = -1;
		for(int i = 0; i < NavigationManager.CurrentSet.waves[currentWaveIndex].size; i++) {
			for(int j = 0; j < NavigationManager.CurrentSet.waves[currentWaveIndex].size; j++) {
				bool isSelectedLattice = lattice == NavigationManager.CurrentSet.waves[currentWaveIndex].lattices[j + i * NavigationManager.CurrentSet.waves[currentWaveIndex].size];
				instantiatedColorSquareButtons[j + i * NavigationManager.CurrentSet.waves[currentWaveIndex].size].AnimateOut(isSelectedLattice);
				if(isSelectedLattice) {
					squareIndex = j + i * NavigationManager.CurrentSet.waves[currentWaveIndex].size;
				}
			}
		}
		
		waveColorPreviewUI.AnimateOut(0);
		StartCoroutine(AnimateOutTitle());
		StartCoroutine(WaitForBloopOuts(squareIndex));
	}
	
	private IEnumerator WaitForBloopOuts(int latticeIndex) {
		while(bloopedOutCount != NavigationManager.CurrentSet.waves[NavigationManager.currentWaveIndex].lattices.Length) {
			yield return null;
		}
		ClearSquares();
		NavigationManager.currentLatticeIndex = latticeIndex;
		// The lattice screen reads the chosen square through currentLatticeIndex, so it is set
		// before the screen opens.
		NavigationManager.Instance.OpenScreen(NavigationManager.ScreenType.Lattice, null);
	}
	
	private void ClearSquares() {
		// Destroys buttons from the end of the list, then deactivates the screen until it is
		// refocused.
		while(instantiatedColorSquareButtons.Count > 0) {
			GameObject tempButton = instantiatedColorSquareButtons[instantiatedColorSquareButtons.Count - 1].gameObject;
			Destroy(tempButton);
			instantiatedColorSquareButtons.RemoveAt(instantiatedColorSquareButtons.Count - 1);
		}
		gameObject.SetActive(false);
	}
	
	private void HandleCloudUpdate() {
		foreach(ColorSquareButton button in instantiatedColorSquareButtons) {
			// Makes each square refresh its state at once after cloud progress is merged.
			button.ChangeState(0.0f);
		}
	}
	
	private void ColorSquareBloopedOut() {
		bloopedOutCount++;
	}
}
