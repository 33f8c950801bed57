/*
 * A named set whose waves are picked by NavigationManager.currentWaveIndex.
 */
using System;

[Serializable]
public class Set {
	public string setName;
	public Wave[] waves;
}
