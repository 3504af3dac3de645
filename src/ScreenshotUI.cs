/*
 * Steps through the sprites one at a time, clamped at both ends, fading each new image in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class ScreenshotUI : MonoBehaviour {

	public Image img;
	public Sprite[] sprites;
	int index;
	public CanvasGroup alphaGroup;
	public UnityEvent onSwitch;

	public void OnSwitchImage(bool up) {
		if (up) {
	
			index++;

		} else {
			index--;

		}
			
		index = Mathf.Clamp (index, 0, sprites.Length - 1);
		img.sprite = sprites [index];
		// Update adds 5 alpha per second, so the image is fully visible after about 0.2 seconds.
		alphaGroup.alpha = 0;
		onSwitch.Invoke ();

	}
	void Update() {


		alphaGroup.alpha += 5 * Time.deltaTime;

	}
}
