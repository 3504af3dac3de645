using UnityEngine;

/// <summary>
/// Easing curves. Evaluate maps a linear time from 0 to 1, clamped, onto the chosen curve.
/// </summary>
public static class TorvaBexEasing {

	public enum EaseType {
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine
	}

	public static float Evaluate (EaseType type, float t) {
		t = Mathf.Clamp01(t);
		float u = 1 - t;
		switch (type) {
			case EaseType.EaseInQuad:
				return t * t;
			case EaseType.EaseOutQuad:
				return 1 - u * u;
			case EaseType.EaseInOutQuad:
				return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
			case EaseType.EaseInCubic:
				return t * t * t;
			case EaseType.EaseOutCubic:
				return 1 - u * u * u;
			case EaseType.EaseInOutCubic:
				return t < 0.5f ? 4 * t * t * t : 1 - 4 * u * u * u;
			case EaseType.EaseInSine:
				return 1 - Mathf.Cos(t * Mathf.PI * 0.5f);
			case EaseType.EaseOutSine:
				return Mathf.Sin(t * Mathf.PI * 0.5f);
			case EaseType.EaseInOutSine:
				return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
			default:
				return t;
		}
	}

	public static float Ease (float from, float to, float t, EaseType type) {
		return from + (to - from) * Evaluate(type, t);
	}

	/// <summary>
	/// t is already eased, so this only blends between the two vectors.
	/// </summary>
	public static Vector3 Ease (Vector3 from, Vector3 to, float t) {
		return from + (to - from) * t;
	}
}
