/*
 * Runs the game from the console: it builds the scene, opens the set and wave given as the two
 * arguments and prints the screen, then reads one command per line. Each known command becomes
 * input, a network or pause change, an ad call or an achievement call, followed by two seconds of
 * frames and a fresh print. An empty or unknown command prints the usage and skips both.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using Object = UnityEngine.Object;

// dotnet run --project play -- SET WAVE; then commands, each followed by two seconds and the screen.
AdManager.OnInterstitialFinished = () => Console.WriteLine("interstitial finished");
AdManager.OnInterstitialCacheFailed = () => Console.WriteLine("interstitial cache failed");
Scene.Build();
Scene.Open(int.Parse(args[0]), int.Parse(args[1]));
Print();
string line;
while((line = Console.ReadLine()) != null) {
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// An empty line maps to "", which reaches the default case.
	switch(word.Length == 0 ? "" : word[0]) {
		case "tap": Scene.Tap(new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0)); break;
		case "back": Scene.Back(); break;
		// With more than the set screen open the guard fails, and the line falls through to the
		// usage message.
		case "wave" when NavigationManager.Instance.openScreens.Count == 1: Scene.OpenWave(int.Parse(word[1])); break;
		case "wait": Scene.Run(float.Parse(word[1])); break;
		case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
		case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
		case "pause": EngineHost.Pause(true); break;
		case "resume": EngineHost.Pause(false); break;
		case "ad":
			bool allowed = AdManager.ShouldShowInterstitials();
			// The && calls ShowInterstitial only when interstitials are allowed; otherwise shown
			// prints False.
			Console.WriteLine($"should show: {allowed}, shown: {allowed && AdManager.ShowInterstitial(word[1])}");
			break;
		// "achieve first" reports 100, and "achieve first 50" reports 50.
		case "achieve": AchievementManager.ReportAchievement(word[1], word.Length > 2 ? float.Parse(word[2]) : 100); break;
		default: Console.WriteLine("commands: tap X Y, back, wave N (on the set screen), wait S, offline, online, achieve ID [PERCENT], pause, resume, ad CAMPAIGN"); continue;
	}
	Scene.Run(2);
	Print();
}

static void Print() {
	// The top screen is the last in openScreens, which back never empties, since NavigationManager
	// ignores Escape while one screen is open.
	ScreenInstance top = NavigationManager.Instance.openScreens[NavigationManager.Instance.openScreens.Count - 1];
	Console.WriteLine("screen: " + top.screenType + (top is LatticeInstance ? ", lattice " + NavigationManager.currentLatticeIndex : ""));
	// Only an active WaveInstance is found, so no texts line appears while the wave screen's
	// object is inactive.
	WaveInstance wave = Object.FindObjectOfType(typeof(WaveInstance)) as WaveInstance;
	if(wave != null) { Console.WriteLine("texts: " + wave.wave.Text + " | " + wave.title.Text); }
	foreach(ColorSquareButton square in Scene.Squares()) {
		Vector3 point = Scene.ScreenPoint(square);
		Console.WriteLine($"square {square.myColorSquare.number.Text} at {point.x:F0} {point.y:F0} {square.myColorSquare.GetComponent<Renderer>().material.color}");
	}
	Console.WriteLine("cursor: " + Cursor.current.name);
	foreach(Dialog dialog in Object.FindObjectsOfType<Dialog>()) { Console.WriteLine("dialog: " + dialog.gameObject.name); }
	Social.LoadAchievements(achievements => {
		foreach(IAchievement achievement in achievements) { Console.WriteLine($"achievement: {achievement.id} {achievement.percentCompleted}"); }
	});
}
