/*
 * Checks how cloud progress in CloudStore merges with local PlayerPrefs. The cloud text holds
 * Name=digits pairs joined by '&'. Each digit takes the higher of its cloud and local values. For
 * example, a local "Dawn 0 0" of 1 and a cloud "0010…" give "1010…", and "Dawn 0 2" becomes 1
 * locally. Sets found only in the cloud are kept, and a set with the wrong digit count is dropped.
 * Squares whose digit is set show in colour instead of grey.
 */
using UnityEngine;
using Xunit;

public class CloudTests {
	/// <summary>
	/// Pads each set after the four digits the tests spell out.
	/// </summary>
	const string Zeros = "000000000";

	public CloudTests() {
		PlayerPrefs.DeleteAll();
	}

	static Color SquareColor(int index) => Scene.Squares()[index].myColorSquare.GetComponent<Renderer>().material.color;

	[Fact]
	public void CloudProgressShowsOnTheWaveAndTheMergeGoesBack() {
		CloudStore.SetString("Progress", "Dawn=0100" + Zeros);
		Scene.Build();
		Scene.Open(0, 0);
		Assert.NotEqual(Color.grey, SquareColor(1));
		Assert.Equal(Color.grey, SquareColor(0));
		Assert.Equal("Dawn=0100" + Zeros + "&Tide=0000" + Zeros, CloudStore.GetString("Progress"));
	}

	[Fact]
	public void MergeTakesTheHigherValueKeepsCloudOnlySetsAndSkipsACountMismatch() {
		PlayerPrefs.SetInt("Dawn 0 0", 1);
		PlayerPrefs.SetInt("Tide 0 0", 1);
		CloudStore.SetString("Progress", "Dawn=0010" + Zeros + "&Tide=01&Gone=12");
		Scene.Build();
		Assert.Equal("Dawn=1010" + Zeros + "&Gone=12", CloudStore.GetString("Progress"));
		Assert.Equal(1, PlayerPrefs.GetInt("Dawn 0 2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tide 0 0"));
	}

	[Fact]
	public void ResumeAfterAPauseMergesAndRecoloursTheOpenWave() {
		CloudStore.SetString("Progress", "");
		Scene.Build();
		Scene.Open(0, 0);
		CloudStore.SetString("Progress", "Dawn=1000" + Zeros);
		// On this platform a pause and a resume must not merge. The iOS steps below show that a
		// resume merges only when a pause came before it.
		PlatformSettings.Instance.platform = Platform.MiscStandalone;
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		Assert.Equal(Color.grey, SquareColor(0));
		PlatformSettings.Instance.platform = Platform.iOS;
		EngineHost.Pause(false);
		Assert.Equal(Color.grey, SquareColor(0));
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		Assert.NotEqual(Color.grey, SquareColor(0));
	}
}
