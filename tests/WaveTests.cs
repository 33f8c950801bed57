/*
 * Drives a wave screen through the engine host. Tapping a square opens its lattice. A touch goes
 * to the nearest active control, the input blocker wins over the squares, and no square is picked
 * while a control is already down. The cursor texture follows the mouse button, and a renderer
 * counts as visible only inside the camera's box of view. Going back clears the grid, and the
 * trial locks every wave but the first of the first set. Parallel runs are off because these tests
 * share static state such as PlayerPrefs and the managers.
 */
using UnityEngine;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WaveTests {
	public WaveTests() {
		PlayerPrefs.DeleteAll();
		Scene.Build();
	}

	/// <summary>
	/// The screen opened last, taken as the one in front.
	/// </summary>
	static ScreenInstance Top => NavigationManager.Instance.openScreens.Last();

	[Fact]
	public void PickingASquareOpensItsLattice() {
		Scene.Open(0, 0);
		Scene.Tap(Scene.ScreenPoint(Scene.Squares()[2]));
		Scene.Run(2);
		Assert.IsType<LatticeInstance>(Top);
		Assert.Equal(2, NavigationManager.currentLatticeIndex);
	}

	[Fact]
	public void TouchGoesToTheNearestActiveControlOneAtATime() {
		Scene.Open(0, 0);
		WaveInstance wave = (WaveInstance)Top;
		ColorSquareButton square = Scene.Squares()[1];
		var touch = new TouchRecorder.TouchRecord { new Touch { position = Scene.ScreenPoint(square) } };
		Assert.Same(square, ControlManager.Instance.TouchedControl(touch));
		wave.inputBlocker.IsActive = true;
		Assert.Same(wave.inputBlocker, ControlManager.Instance.TouchedControl(touch));
		wave.inputBlocker.IsActive = false;
		square.isActive = false;
		Assert.Null(ControlManager.Instance.TouchedControl(touch));
		square.isActive = true;
		// With a control already marked down, the tap must not pick the square, so no lattice
		// opens and the index stays at -1.
		ControlManager.Instance.isDown = true;
		Scene.Tap(Scene.ScreenPoint(square));
		Scene.Run(2);
		Assert.Equal(-1, NavigationManager.currentLatticeIndex);
	}

	[Fact]
	public void CursorFollowsPressAndRelease() {
		Scene.Run(0.1f);
		EngineHost.NextInput(Vector3.zero, true);
		Scene.Run(0.1f);
		Assert.Same(ControlManager.Instance.cursorDown, Cursor.current);
		EngineHost.NextInput(Vector3.zero, false);
		Scene.Run(0.1f);
		Assert.Same(ControlManager.Instance.cursor, Cursor.current);
	}

	[Fact]
	public void RendererIsVisibleOnlyInTheCameraView() {
		Renderer renderer = new GameObject("Box").AddComponent<Renderer>();
		Assert.True(renderer.IsVisibleFrom(Camera.main));
		renderer.transform.position = new Vector3(9, 0, 0);
		Assert.False(renderer.IsVisibleFrom(Camera.main));
		renderer.transform.position = new Vector3(0, 0, 95);
		Assert.False(renderer.IsVisibleFrom(Camera.main));
	}

	[Fact]
	public void BackClearsTheGrid() {
		Scene.Open(0, 0);
		Scene.Back();
		Scene.Run(2);
		Assert.IsType<SetInstance>(Top);
		Assert.Empty(Scene.Squares());
		Assert.False(NavigationManager.Instance.fadedLinesForWaveAndLattice);
		Scene.OpenWave(0);
		Scene.Run(2);
		Assert.Equal(4, Scene.Squares().Length);
	}

	[Fact]
	public void TrialLocksAllButTheFirstWaveOfTheFirstSet() {
		Scene.Open(1, 0);
		// Opening a wave of the second set puts up a single dialog, and a tap on a square behind
		// it opens no lattice.
		Assert.Single(Object.FindObjectsOfType<Dialog>());
		Scene.Tap(Scene.ScreenPoint(Scene.Squares()[0]));
		Scene.Run(2);
		Assert.Equal(-1, NavigationManager.currentLatticeIndex);
		Scene.Back();
		Scene.Run(2);
		Assert.Empty(Object.FindObjectsOfType<Dialog>());
		Assert.IsType<SetInstance>(Top);
		// IsLockedForTrial reads the current set and wave, so setting them here is enough to test
		// it without opening any screen.
		NavigationManager.CurrentSet = SetManager.Instance.sets[0];
		NavigationManager.currentWaveIndex = 1;
		Assert.True(PlatformSettings.IsLockedForTrial);
		NavigationManager.currentWaveIndex = 0;
		Assert.False(PlatformSettings.IsLockedForTrial);
	}
}
