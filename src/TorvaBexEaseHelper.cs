/*
 * Declares a Unity component with no fields or methods, so attaching it to an object adds no
 * behavior.
 */
using UnityEngine;
using System.Timers;

using UnityEngine.UI;

public class TorvaBexEaseHelper : MonoBehaviour {
	
}
