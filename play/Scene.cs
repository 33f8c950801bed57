/*
 * Build clears the engine's world and recreates it: a camera, a Managers root holding the
 * singletons, three screen roots registered with NavigationManager, and inactive prefabs. Managers
 * is activated last, so each component's Awake and OnEnable run with its fields already set, and
 * every static Instance is filled. The screens stay off until OpenScreen turns them on. Open,
 * OpenWave, Tap, Back and Run then set the next frame's input and step frames through EngineHost
 * for Program.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Builds what the engine's scene file holds, the trial build on iOS. Roots are made inactive,
/// their fields set, then activated, as a loaded scene wakes; prefabs stay inactive.
/// </summary>
public static class Scene {
	const int ControlLayer = 9;
	const float FrameTime = 1 / 60f;

	public static void Build() {
		EngineHost.Clear();
		// Statics survive Clear, so the lattice index is reset to "none picked" here.
		NavigationManager.currentLatticeIndex = -1;
		PlatformSettings.IsTrialVersion = true;

		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = Vector3.back * 10;
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraMover>();

		GameObject managers = Make("Managers");
		managers.AddComponent<PlatformSettings>().platform = Platform.iOS;
		// Dawn is purchased and Tide is not; each has two waves, one per wave line below.
		managers.AddComponent<SetManager>().sets = new[] {
			MakeSet("Dawn", true, new Color(0.2f, 0.4f, 1), new Color(0.3f, 0.9f, 0.6f)),
			MakeSet("Tide", false, new Color(0.1f, 0.7f, 0.7f), new Color(0.9f, 0.9f, 0.2f)),
		};
		NavigationManager navigation = managers.AddComponent<NavigationManager>();
		managers.AddComponent<TouchRecorder>();
		ControlManager controls = managers.AddComponent<ControlManager>();
		controls.cursor = new Texture2D { name = "cursor" };
		controls.cursorDown = new Texture2D { name = "cursor down" };
		managers.AddComponent<AudioSource>();
		managers.AddComponent<StrataSoundManager>().waveAppearSting = new AudioClip { name = "wave appear sting" };
		managers.AddComponent<AchievementManager>();
		managers.AddComponent<CloudManager>();
		AdManager ads = managers.AddComponent<AdManager>();
		ads.androidAppID = "scene-app-id";
		ads.androidAppSignature = "scene-app-signature";

		SetInstance setScreen = Make("Set Screen").AddComponent<SetInstance>();
		setScreen.screenType = NavigationManager.ScreenType.Set;
		setScreen.waveLines = new LineController[2];
		for(int i = 0; i < 2; i++) {
			// OpenWave activates waveLines[index], so only wave indexes 0 and 1 can be opened.
			setScreen.waveLines[i] = Make("Wave Line", setScreen.transform, new Vector3(i - 4, 3.5f, 0)).AddComponent<LineController>();
			setScreen.waveLines[i].undoLineButton = Make("Undo", setScreen.waveLines[i].transform).AddComponent<Button>();
		}

		LatticeInstance latticeScreen = Make("Lattice Screen").AddComponent<LatticeInstance>();
		latticeScreen.screenType = NavigationManager.ScreenType.Lattice;

		GameObject waveScreen = Make("Wave Screen");
		WaveInstance wave = waveScreen.AddComponent<WaveInstance>();
		wave.screenType = NavigationManager.ScreenType.Wave;
		wave.title = Text("Title", waveScreen.transform);
		wave.wave = Text("Wave", waveScreen.transform);
		wave.latticeInstancePrefab = latticeScreen;
		// The blocker's 3.2 by 3.2 collider sits 0.5 nearer the camera than the wave screen's
		// origin.
		wave.inputBlocker = Control<Button>("Input Blocker", waveScreen.transform, new Vector3(3.2f, 3.2f, 0.1f));
		wave.inputBlocker.transform.localPosition = Vector3.back * 0.5f;
		wave.inputBlocker.IsActive = false;
		wave.waveColorPreviewUI = Make("Color Preview", waveScreen.transform).AddComponent<WaveColorPreview>();
		wave.waveColorPreviewUI.swatchPrefab = Drawn("Swatch");
		// Its number text is a child of the ColorSquare, so bloop scaling shrinks and grows the
		// number too.
		ColorSquareButton button = wave.colorSquareButtonPrefab = Control<ColorSquareButton>("Color Square Button", null, new Vector3(0.9f, 0.9f, 0.1f));
		button.myColorSquare = Drawn("Color Square", button.transform).AddComponent<ColorSquare>();
		button.myColorSquare.number = Text("Number", button.myColorSquare.transform);
		wave.fadedLinePrefab = Drawn("Faded Line");
		wave.fadedLinePrefab.AddComponent<EffectsMesh>();
		wave.fullVersionDialog = DialogPrefab("Full Version Dialog");
		wave.sellSetDialog = DialogPrefab("Sell Set Dialog");

		// OpenScreen takes the first screen whose screenType matches, so each type is listed once.
		navigation.screens = new ScreenInstance[] { setScreen, wave, latticeScreen };
		managers.SetActive(true);
	}

	/// <summary>Waves of size 2 and 3; lattice keys are "set wave lattice".</summary>
	static Set MakeSet(string name, bool purchased, params Color[] colors) {
		ColorScheme scheme = new ColorScheme { colors = colors };
		// "Dawn" gives wave 0 with 4 lattices keyed "Dawn 0 0" to "Dawn 0 3", and wave 1 with 9
		// lattices keyed "Dawn 1 0" to "Dawn 1 8".
		return new Set { setName = name, waves = new[] { 2, 3 }.Select((size, w) => new Wave { size = size, lattices = Enumerable.Range(0, size * size)
			.Select(l => new Lattice { key = name + " " + w + " " + l, colorScheme = scheme, purchased = purchased }).ToArray() }).ToArray() };
	}

	static GameObject Make(string name, Transform parent = null, Vector3 position = default) {
		GameObject g = new GameObject(name);
		// Parentless objects start inactive, so they can be filled in before they wake; a child
		// keeps activeSelf true and follows its parent. The parent is set before localPosition
		// because the parent setter keeps the world position.
		if(parent == null) { g.SetActive(false); } else { g.transform.parent = parent; }
		g.transform.localPosition = position;
		return g;
	}

	static GameObject Drawn(string name, Transform parent = null) {
		GameObject g = Make(name, parent);
		g.AddComponent<Renderer>();
		return g;
	}

	/// <summary>
	/// EffectsMesh reads the TextMesh and the Renderer on its own object, so both are added first.
	/// </summary>
	static EffectsMesh Text(string name, Transform parent) {
		GameObject g = Drawn(name, parent);
		g.AddComponent<TextMesh>();
		return g.AddComponent<EffectsMesh>();
	}

	static T Control<T>(string name, Transform parent, Vector3 colliderSize) where T : Control, new() {
		GameObject g = Make(name, parent);
		g.layer = ControlLayer;
		g.AddComponent<BoxCollider>().size = colliderSize;
		return g.AddComponent<T>();
	}

	/// <summary>Its Button lies over the grid.</summary>
	static GameObject DialogPrefab(string name) {
		GameObject g = Control<Button>(name, null, new Vector3(5, 5, 0.1f)).gameObject;
		g.AddComponent<Dialog>();
		return g;
	}

	/// <summary>Opens the set screen, then the wave as the set screen's line would, and runs two seconds.</summary>
	public static void Open(int set, int wave) {
		// CurrentSet must be set before any screen opens, since CurrentWave and
		// ColorSquareButton.Initialize read it.
		NavigationManager.CurrentSet = SetManager.Instance.sets[set];
		NavigationManager.Instance.OpenScreen(NavigationManager.ScreenType.Set, null);
		OpenWave(wave);
		Run(2);
	}

	public static void OpenWave(int index) {
		NavigationManager.currentWaveIndex = index;
		((SetInstance)NavigationManager.Instance.openScreens[0]).waveLines[index].gameObject.SetActive(true);
		NavigationManager.Instance.OpenScreen(NavigationManager.ScreenType.Wave, null);
	}

	public static void Run(float seconds) {
		for(float time = 0; time < seconds; time += FrameTime) { EngineHost.Frame(FrameTime); }
	}

	public static void Tap(Vector3 point) {
		// One frame with the button held at the point, then one frame with it released at the same
		// point.
		EngineHost.NextInput(point, true);
		EngineHost.Frame(FrameTime);
		EngineHost.NextInput(point, false);
		EngineHost.Frame(FrameTime);
	}

	public static void Back() {
		// NavigationManager.Update reads this as Escape and starts the top screen's Back when two
		// or more screens are open.
		EngineHost.NextInput(Input.mousePosition, false, true);
		EngineHost.Frame(FrameTime);
	}

	public static ColorSquareButton[] Squares() {
		// Inactive objects are skipped, so the parentless prefab square is never listed.
		return Object.FindObjectsOfType<ColorSquareButton>();
	}

	public static Vector3 ScreenPoint(Component component) {
		return Camera.main.WorldToScreenPoint(component.transform.position);
	}
}
