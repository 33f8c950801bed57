/// <summary>
/// The hints of the lattice puzzle, which is not in this part: there is no hint state to clear.
/// </summary>
public static class LatticeHintState {
	public static void ClearHintState() { }
}
