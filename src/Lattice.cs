using UnityEngine;
using System;

[Serializable]
public class Lattice {
	/// <summary>The PlayerPrefs key of its progress, a LatticeStatus.</summary>
	public string key;
	public ColorScheme colorScheme;
	public GameObject tutorial;
	public bool purchased;

	public void UpdateStatusWithInt(int status) {
		PlayerPrefs.SetInt(key, status);
	}
}
