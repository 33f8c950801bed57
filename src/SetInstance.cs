/// <summary>
/// The set screen, with one wave line per wave index; GetActiveWaveLine picks one by
/// currentWaveIndex.
/// </summary>
public class SetInstance : ScreenInstance {
	public LineController[] waveLines;

	public LineController GetActiveWaveLine() {
		return waveLines[NavigationManager.currentWaveIndex];
	}

	public void HideNavStripe(int waveIndex) {
		waveLines[waveIndex].gameObject.SetActive(false);
	}
}
