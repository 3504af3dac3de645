/*
 * Static helpers shared across the game: tag search by distance, spawning from Resources or UI
 * prefabs, gizmo drawing, digit-string conversion, launch velocity, camera copying, running
 * dialogue blocks through RM.gameManager, and hex colour conversion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using Fungus;
using System;

public class Utils : MonoBehaviour {


	/// <summary>
	/// Compares squared distances, which keeps the same order as real distances without a square
	/// root; the source itself is skipped, and null comes back when no other object has the tag.
	/// </summary>
	public static Transform FindClosestTransformWithTag(Transform source, string tag) {

		GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(tag);
		GameObject closestGameObject = null;
		float distance = Mathf.Infinity;
		Vector3 position = source.position;

		//Loop through them, work out which is the closest
		foreach (GameObject gObject in taggedObjects)
		{
			Vector3 diff = gObject.transform.position - position;
			float curDistance = diff.sqrMagnitude;
			if (curDistance < distance && !Equals(source.gameObject, gObject))
			{
				closestGameObject = gObject;
				distance = curDistance;
			}
		}

		if(closestGameObject !=null) {
			return closestGameObject.transform;
		}else{
			
			return null;
		}

	}

	/// <summary>
	/// Setting transform.parent keeps the new object's world position.
	/// </summary>
	public static GameObject CreateObjectFromResources(string path, string name, Transform parent = null) {

		GameObject obj = Instantiate(Resources.Load(path)) as GameObject;

		if(parent!=null) {
			obj.transform.parent = parent;
		}

		obj.name = name;

		return obj;
	}

	/// <summary>
	/// SetParent with false keeps the prefab's local values, so RectTransform layout survives under
	/// a UI parent.
	/// </summary>
	public static GameObject InstantiateUI(GameObject obj, string name, Transform parent = null) {

		GameObject uiInstance = Instantiate(obj);

		if (parent != null) {
			uiInstance.transform.SetParent(parent, false);
		}

		uiInstance.name = name;

		return uiInstance;
	}

	public static int GetRandomSignInt() {
		// Random.value*2 cast to int gives 0 or 1, or 2 when value is exactly 1; minus 1 that is
		// -1, 0 or 1, and OR with 1 turns 0 into 1, so the result is -1 or 1.
		return ((int)(UnityEngine.Random.value*2) -1) | 1;
	}

	public static float ScaleFloatToRange(float value, float min, float max) {
		// Maps min to 0 and max to 1 without clamping: 15 in 10..20 gives 0.5, and 25 gives 1.5.
		return (value - min) / (max - min);
	}

	/// <summary>
	/// Draws in the XZ plane around center, one segment per 0.1 radian, about 63 points.
	/// </summary>
	public static void DrawCircle(Vector3 center, float radius) {

		Vector3 pos = new Vector3();

		// (-1,-1,-1) marks that no previous point exists yet, so no line is drawn for the first
		// point.
		Vector3 prevPos = new Vector3(-1,-1,-1);
		int j = 0;

		for(float i = 0; i < Mathf.PI*2 ; i+=0.1f) {

			float x = radius * Mathf.Cos(i);
			float y = radius * Mathf.Sin(i);

			Vector3 pt = center + new Vector3(x, 0, y);

			if(prevPos!=new Vector3(-1,-1,-1)) {
				Gizmos.DrawLine(prevPos, pt);
			}

			if(j==0) { 
				pos = pt;
			}

			prevPos = pt;

			j++;

		}
			
		// Closes the gap between the last point and the first.
		Gizmos.DrawLine(prevPos, pos);

	}

	public static void DrawArrowRay(Vector3 pos, Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
	{
		Gizmos.DrawRay(pos, direction);

		// Both head rays are turned 180 degrees plus or minus arrowHeadAngle from direction, so
		// they point back from the tip as a V.
		var right = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180 + arrowHeadAngle, 0) * Vector3.forward;
		var left = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180 - arrowHeadAngle, 0) * Vector3.forward;
		Gizmos.DrawRay(pos + direction, right * arrowHeadLength);
		Gizmos.DrawRay(pos + direction, left * arrowHeadLength);
	}

	public static void DrawArrowLine(Vector3 pos, Vector3 endPos, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
	{
		Vector3 dir = endPos - pos;
		Gizmos.DrawLine(pos, endPos);

		var right = Quaternion.LookRotation(dir) * Quaternion.Euler(0, 180 + arrowHeadAngle, 0) * Vector3.forward;
		var left = Quaternion.LookRotation(dir) * Quaternion.Euler(0, 180 - arrowHeadAngle, 0) * Vector3.forward;
		Gizmos.DrawRay(endPos, right * arrowHeadLength);
		Gizmos.DrawRay(endPos, left * arrowHeadLength);
	}


	/// <summary>
	/// Elements are joined with no separator, so {1, 23} gives "123"; StringToIntArray restores the
	/// array only when every element is 0 to 9.
	/// </summary>
	public static string IntArrayToString(int[] array) {

		string str = string.Empty;

		for (int i = 0; i < array.Length; i++) {
			str += array[i].ToString();
		}

		Debug.Log("Made string: " + str);

		return str;
	}

	public static int[] StringToIntArray(string s) {

		int length = s.Length;

		int[] intArray = new int[length];

		char[] chars = s.ToCharArray();

		for(int i = 0; i < length; i++) {
			// Each character is parsed alone; a non-digit character makes int.Parse throw.
			intArray[i] = int.Parse (chars[i].ToString());
		}

		return intArray;
	}

	/// <summary>
	/// Returns an initial velocity: horizontal speed is distance over time, and vertical speed is
	/// rise over time plus half of gravity times time. Example: 10 units away on level ground with
	/// timeToTarget 1 and gravity 9.81 gives 10 horizontal and 4.905 upward.
	/// </summary>
	public static Vector3 CalculateForceToPosition(Vector3 origin, Vector3 target, float timeToTarget) {
		
		Vector3 toTarget = target - origin;
		Vector3 toTargetXZ = toTarget;
		toTargetXZ.y = 0;

		float y = toTarget.y;
		float xz = toTargetXZ.magnitude;
		
		float v0y = y / timeToTarget + 0.5f * Physics.gravity.magnitude * timeToTarget;
		float v0xz = xz / timeToTarget;

		Vector3 result = toTargetXZ.normalized;
		result *= v0xz;
		result.y = v0y;

		return result;
	}

	public static void CopyCamera(ref Camera copyToCam, Camera copyFromCam) {
		
		copyToCam.transform.position = copyFromCam.transform.position;
		copyToCam.transform.rotation = copyFromCam.transform.rotation;
		copyToCam.fieldOfView = copyFromCam.fieldOfView;

	}

	/// <summary>
	/// One eased t drives position, rotation and field of view; orthographic settings come from
	/// copyStart and are not blended.
	/// </summary>
	public static void CopyCameraLerp(ref Camera copyToCam, Camera copyStart, Camera copyEnd, float t, TorvaBexEasing.EaseType easeType) {

		Vector3 pos = Vector3.Lerp(copyStart.transform.position, copyEnd.transform.position, TorvaBexEasing.Evaluate(easeType, t));
		Quaternion rot = Quaternion.Slerp(copyStart.transform.rotation, copyEnd.transform.rotation, TorvaBexEasing.Evaluate(easeType, t));
		float fov = Mathf.Lerp(copyStart.fieldOfView, copyEnd.fieldOfView, TorvaBexEasing.Evaluate(easeType, t));

		copyToCam.orthographic = copyStart.orthographic;
		copyToCam.orthographicSize = copyStart.orthographicSize;
		copyToCam.transform.position = pos;
		copyToCam.transform.rotation = rot;
		copyToCam.fieldOfView = fov;

	}

	public static void ExecuteBlock(int blockIndex, bool force = true) {

		// Negative indices are ignored; the block runs as a coroutine on RM.gameManager.
		if (blockIndex >= 0) {
			RM.gameManager.StartCoroutine(RM.gameManager.ExecuteBlockStep(blockIndex));
		}
	}

	public static bool IsBlockRunning() {

		// Treats an active and enabled Fungus say dialog as a running block.
		return SayDialog.GetSayDialog().isActiveAndEnabled;
	}

	public static string SetStringRichColor(string s, Color c) {
		
		// The Color converts to Color32 for ColorToHex and alpha is dropped, so Color.red gives
		// "<color=#FF0000>" around s.
		return "<color=#" + ColorToHex(c) + ">" + s + "</color>";
	}

	public static string ColorToHex(Color32 color)
	{
		return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
	}

	public static Color HexToColor(string hex)
	{
		// Reads the first six characters as RR, GG, BB with no leading '#', and alpha is fixed at
		// 255; "FF8000" gives (255, 128, 0).
		byte r = byte.Parse(hex.Substring(0,2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber);
		return new Color32(r,g,b, 255);

	}

}
