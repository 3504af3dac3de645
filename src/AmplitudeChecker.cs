/*
 * Sums absolute audio samples in the filter callback, scales them by Sensitivity, and spins
 * camHolder about its up axis by that amount times speedMod each frame.
 */
using UnityEngine;

public class AmplitudeChecker : MonoBehaviour {

	public float Sensitivity = 1;
	public float RawAmplitude;
	public float AdjustedAmplitude;
	public float damping = 1;
	public Transform camHolder;
	public float speedMod;

	public void OnAudioFilterRead(float[] data, int channels) {
		
		float num = 0;
		for (int i = 0; i < data.Length; i++) {
			num += Mathf.Abs (data [i]);
		}
		// Divides by channels, not by data.Length, so the value also grows with buffer size.
		RawAmplitude = num / channels;
		AdjustedAmplitude = RawAmplitude * Sensitivity;
	}

	public void Update() {
		if (camHolder != null)
			camHolder.Rotate (Vector3.up * speedMod  *AdjustedAmplitude );
	}

	public float GetAmplitude()
	{
		return speedMod*AdjustedAmplitude;


	}
}
