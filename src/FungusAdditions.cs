using UnityEngine;

//Custom attribute classes here

public class BlockAttribute : PropertyAttribute {
}

/// <summary>
/// Marker attribute for fields that name songs.
/// </summary>
public class SongAttribute : PropertyAttribute {
}
