using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug shapes kept for a life in seconds and drawn every frame with Debug.DrawLine; a life of 0
/// draws for one frame. A hidden object hosts the drawing and is made again after a scene change.
/// </summary>
public class TorvaBexDebugLines : MonoBehaviour {

	static TorvaBexDebugLines _instance;
	static List<TorvaBexShape> _shapes = new List<TorvaBexShape>();

	public static void AddLine(Vector3 start, Vector3 end, Color color, float life) {
		TorvaBexShape shape = new TorvaBexShape();
		shape.lines.Add(new TorvaBexLine(start, end));
		AddShape(shape, color, life);
	}

	public static void AddRay(Vector3 start, Vector3 direction, Color color, float life) {
		AddLine(start, start + direction, color, life);
	}

	public static void AddCircle(Vector3 center, float radius, Vector3 normal, Color color, float life) {
		TorvaBexShape shape = new TorvaBexShape();
		AddCircleLines(shape, center, radius, normal);
		AddShape(shape, color, life);
	}

	public static void AddSphere(Vector3 center, float radius, Color color, float life) {
		TorvaBexShape shape = new TorvaBexShape();
		AddCircleLines(shape, center, radius, Vector3.up);
		AddCircleLines(shape, center, radius, Vector3.right);
		AddCircleLines(shape, center, radius, Vector3.forward);
		AddShape(shape, color, life);
	}

	/// <summary>
	/// Debug.DrawLine has no text, so the text's place is marked with a cross of its size.
	/// </summary>
	public static void AddText(string text, Vector3 position, float size, Color color) {
		TorvaBexShape shape = new TorvaBexShape();
		shape.lines.Add(new TorvaBexLine(position - Vector3.right * size * 0.5f, position + Vector3.right * size * 0.5f));
		shape.lines.Add(new TorvaBexLine(position - Vector3.up * size * 0.5f, position + Vector3.up * size * 0.5f));
		AddShape(shape, color, 0);
	}

	static void AddCircleLines(TorvaBexShape shape, Vector3 center, float radius, Vector3 normal) {
		Vector3 n = normal.normalized;
		Vector3 a = Vector3.Cross(n, Mathf.Abs(n.y) < 0.9f ? Vector3.up : Vector3.right).normalized * radius;
		Vector3 b = Vector3.Cross(n, a);
		Vector3 previous = center + a;
		for (int i = 1; i <= 16; i++) {
			float angle = i * Mathf.PI * 2 / 16;
			Vector3 point = center + a * Mathf.Cos(angle) + b * Mathf.Sin(angle);
			shape.lines.Add(new TorvaBexLine(previous, point));
			previous = point;
		}
	}

	static void AddShape(TorvaBexShape shape, Color color, float life) {
		if (_instance == null) {
			_instance = new GameObject("TorvaBexDebugLines").AddComponent<TorvaBexDebugLines>();
		}
		shape.color = color;
		shape.life = life;
		_shapes.Add(shape);
	}

	void LateUpdate() {
		// Drawn after every Update has added its shapes for the frame.
		for (int i = _shapes.Count - 1; i >= 0; i--) {
			TorvaBexShape shape = _shapes[i];
			foreach (TorvaBexLine line in shape.lines) {
				Debug.DrawLine(line.pointOne, line.pointTwo, shape.color);
			}
			shape.life -= Time.deltaTime;
			if (shape.life <= 0) {
				_shapes.RemoveAt(i);
			}
		}
	}
}
