/// <summary>
/// Stored per lattice key in PlayerPrefs; ColorSquareButton reads an absent key as 0, which is
/// Unsolved.
/// </summary>
public enum LatticeStatus {
	Unsolved = 0,
	Solved = 1
}
