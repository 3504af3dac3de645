using UnityEngine;

/// <summary>
/// The export rack: records in Globals which songs are set to export, so later scenes have them.
/// </summary>
public class TapeRack : MonoBehaviour {

	public int songCount = 10;

	private void Start() {
		RM.rack = this;
		// Globals outlives the scene, so choices made in an earlier scene are kept.
		if(Globals.songsToExportValues == null) {
			Globals.songsToExportValues = new bool[songCount];
		}
	}

	public void OnRackChange(int songIndex, bool added) {
		Globals.songsToExportValues[songIndex] = added;
	}
}
