/*
 * A wave's grid size and its lattices; AllPurchased is also true for an empty array.
 */
using System;

[Serializable]
public class Wave {
	public int size;
	public Lattice[] lattices;

	public bool AllPurchased {
		get { return Array.TrueForAll(lattices, lattice => lattice.purchased); }
	}
}
