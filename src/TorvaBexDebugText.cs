using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif 


public class TorvaBexDebugText : MonoBehaviour {

	public string text = "empty";
	private float size = 0.20f;
	public Color color = Color.green;

	void Update () {
		if(Globals.debugMode) {
			TorvaBexDebugLines.AddText(text, transform.position, size, color);
		}
	}

	//useful for editor/scene debugging
	void OnDrawGizmos () {
		gameObject.name = "DebugText_"+text;
		Gizmos.DrawWireSphere(transform.position, 0.05f);
	}
}
