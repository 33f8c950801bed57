/*
 * A set's palette; Scene.MakeSet shares one among all of the set's lattices.
 */
using UnityEngine;
using System;

[Serializable]
public class ColorScheme {
	public Color[] colors;
}
