using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
public class Loader : MonoBehaviour {

	//Resolution
	public Transform resolutionPanel; //Panel to instantiate buttons to
	public GameObject resoHolder; //Horizontal Resolution holder
	public Button resolutionButtonTemplate; //Script for the button
	private List<Button> resButtons; //Instantiated resolution Button references

	public Toggle fullscreenToggle;
	public int resWidth;
	public int resHeight;

	//Background Behaviour

	public Vortex vortex;
	public VignetteAndChromaticAberration vignette;
    public float vortexMaxAngle = 50;
	public SpringFloat vortexSpring;
	public AudioSource menuMusic;
	public float rotMod = 1;
	public SpringVector3 rotSpring;

	//Resolution/ Graphics
	private bool fullscreen = true;

	//Unity "things"
	public string sceneToLoad; //Editor reference for the scene to load


	Coroutine _loadingCoroutine;

	void Start () {
	
		resButtons = new List<Button>();

		resoHolder.SetActive(false);

		UpdateResolutionButtons();
		vignette.intensity = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// Fades the vignette from the 1 set in Start toward 0 at a rate tied to frame time.
		vignette.intensity = Mathf.Lerp (vignette.intensity, 0, 1.6f*Time.deltaTime);
		// Maps the mouse's horizontal fraction of the screen onto -vortexMaxAngle..vortexMaxAngle.
		// With a max of 50 and the mouse a quarter of the way across, the target is -25.
		vortexSpring.TargetValue = Mathf.Lerp (-vortexMaxAngle, vortexMaxAngle, Input.mousePosition.x / Screen.width);
		vortexSpring.Update ();
		float mod = .1f;
		// Pitch stays between 0.9 and 1.1. A spring velocity of 50 gives 1.05, so fast swings bend
		// the music.
		menuMusic.pitch = 1 + Mathf.Clamp (vortexSpring.CurrentVelocity * .001f, -mod, mod);
		vortex.angle = vortexSpring.CurrentValue;
		if (Input.GetKeyUp (KeyCode.Escape)) {
			Application.Quit ();
		}
		// Shift held with ] released wipes every saved PlayerPref.
		if (Input.GetKey (KeyCode.LeftShift) && Input.GetKeyUp (KeyCode.RightBracket)) {
			PlayerPrefs.DeleteAll ();
		}
		Vector3 ins = Vector3.zero;
		// The vertical mouse offset drives the x (pitch) rotation and the horizontal offset drives
		// the y (yaw) rotation. That is why the axes are crossed.
		ins.x = Input.mousePosition.y - Screen.height * .5f ;
		ins.y = Input.mousePosition.x - Screen.width * .5f ;
		ins.x /= Screen.width;
		ins.y /= Screen.height;
		ins *= -rotMod;
		rotSpring.TargetValue = ins ;
		rotSpring.Update ();
		transform.rotation = Quaternion.Euler (rotSpring.CurrentPos);
	}

	public void UpdateResolutionButtons() {
		Resolution[] reso = Screen.resolutions; //Aggregate supported resolutions

		for (int i = 0; i < reso.Length; ++i) {
			Button newButton = Instantiate (resolutionButtonTemplate); //Create new button instance
			newButton.transform.SetParent (resolutionPanel); //Set it as child of resolution panel
			newButton.transform.localPosition = Vector3.zero; //Reset local transform position
			newButton.transform.localScale = Vector3.one; //Reset size (because why not)
			newButton.GetComponentInChildren<Text> ().text = reso [i].width.ToString () + " x " + reso [i].height.ToString (); //Update the display text
			resButtons.Add (newButton); //Add to list of references

		}
	}

	public void OnResoButtonPress(Button b) {
		// Relies on resButtons being built in the same order as Screen.resolutions. A button not
		// in the list gives -1 and the array access throws.
		int index = resButtons.IndexOf (b);
		resWidth = Screen.resolutions [index].width;
		resHeight = Screen.resolutions [index].height;
		b.Select ();
		StartCoroutine (ChangeSettings ());
	}

	public void OnToggleVideoSettings() {
		resoHolder.SetActive (!resoHolder.activeSelf);
	}

	public void OnChangedFullscreen() {
		fullscreen = !fullscreen;
		StartCoroutine (ChangeSettings ());
	}

	public void OnPressLogin() {
		// Ignores repeated presses so only one load starts. The field is never cleared because the
		// scene changes.
		if (_loadingCoroutine == null) {
			_loadingCoroutine = StartCoroutine (LoadLevel ());
		}
	}

	IEnumerator ChangeSettings() {
		Screen.SetResolution(resWidth, resHeight, Screen.fullScreen); //Change Resolution
		// Waits one frame so the new resolution applies before fullscreen changes.
		yield return 0; //Wait for new screen resolution to develop
		Screen.fullScreen = fullscreen; //Change fullscreen state
	}



	IEnumerator LoadLevel() {
		Globals.sceneToLoad = sceneToLoad; //Cache scene to load in globals
		yield return 0;
		Globals.hasPlayed = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("LoadingScreen"); //Use loading screen as a buffer to load level
	}
}
