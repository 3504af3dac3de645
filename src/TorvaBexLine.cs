/*
 * Holds plain line and shape data. In debug mode, a component also sends TorvaBexDebugLines the
 * segments joining consecutive linePoints each frame.
 */
using UnityEngine;
using System.Collections.Generic;
public class TorvaBexDebugLineArray : MonoBehaviour {
	public Transform[] linePoints;
	public Color color = Color.green;
	void Update () {

		if (Globals.debugMode) {
			// Starts at 1 so each pair is (i-1, i): three points give two segments.
			for (int i = 1; i < linePoints.Length; ++i) {
				TorvaBexDebugLines.AddLine (linePoints [i - 1].position, linePoints [i].position, color , 0);
			}
		}

	}
}
public class TorvaBexLine  {

	public Vector3 pointOne;
	public Vector3 pointTwo;
	public TorvaBexLine(Vector3 pointOne_INPUT, Vector3 pointTwo_INPUT) {
		pointOne = pointOne_INPUT;
		pointTwo = pointTwo_INPUT;
	}
}

public class TorvaBexShape {
	public float life ;
	public List<TorvaBexLine> lines = new List<TorvaBexLine>();   
	public Color color;

}
