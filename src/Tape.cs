using UnityEngine;

/// <summary>
/// A music tape, on an object tagged "Tape". songIndex is the song it holds.
/// </summary>
public class Tape : MonoBehaviour {

	public int songIndex;
}
