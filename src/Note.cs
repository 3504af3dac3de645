/*
 * Serializable data for one note: a name, text and an optional named attachment with its physics
 * object.
 */
using UnityEngine;

[System.Serializable]
public class Note
{
    public string noteName;
    public string noteText;
    public bool hasAttachment;
    public string attachmentName;
    public GucciPhysicsObject gPhys;
}
