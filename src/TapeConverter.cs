/*
 * Collects convertible physics objects that enter this trigger volume into a basket list, shows
 * their names in a status text, and on a button press runs a timed conversion that swaps each one
 * for a new tape instance. OnTriggerEnter and OnTriggerExit keep the list current,
 * OnPressConvertButton starts the TryPlayConversion coroutine, and ConvertTape spawns one tape and
 * destroys its source object. The _isConverting flag is shared between the coroutine and the
 * button handler, so only one conversion runs at a time. A tape door is shown at its recorded
 * start point during conversion and slid away afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class TapeConverter : MonoBehaviour {

	public PlayerInterface playerInterface;

	private List<GucciPhysicsObject> objectsInBasket;
	public Button uiConvertButton;
	public Text uiStatusText;
	public string noObjectsText = "Place objects you wish to convert in the chamber";
	public string yesObjectsText;
	public GameObject tapePrefab;
	public Transform tapeSpawnPoint;
	public float convertWarmupTime = 2f;
	public float timeBetweenConversion = 1f;
	public AudioClip convertSFXClip;
	public AudioClip startConversionClip;

	public GameObject tapeDoor;
	private Vector3 tapeDoorStartPoint;

	private bool _isConverting;

	private void Start() {
		objectsInBasket = new List<GucciPhysicsObject>();
		tapePrefab.SetActive(false);
		UpdateStatusText();
		// Recorded before the door is hidden so every conversion can put it back here after the
		// previous run moved it.
		tapeDoorStartPoint = tapeDoor.transform.position;
		tapeDoor.SetActive(false);
	}
	
	private void Update () {
	
	}

	/// <summary>
	/// Removes gPhys from the basket before destroying it, so the list never holds a destroyed
	/// object.
	/// </summary>
	public void ConvertTape(GucciPhysicsObject gPhys) {
		// The prefab is kept inactive (see Start), so each new tape is switched on where it spawns.
		GameObject tape = Instantiate(tapePrefab, tapeSpawnPoint.position, tapeSpawnPoint.rotation);
		tape.SetActive(true);
		AudioClipUtil.PlayClip(convertSFXClip, 1f, false, 1f, 0f);
		RemoveGPhysFromList(gPhys);
		Destroy(gPhys.gameObject);
	}

	private IEnumerator TryPlayConversion() {
		
		_isConverting = true;

		tapeDoor.transform.position = tapeDoorStartPoint;
		tapeDoor.SetActive(true);

		for(int i = 0; i < objectsInBasket.Count; i++) {
			objectsInBasket[i].gameObject.SetActive(false);
		}

		AudioClipUtil.PlayClip(startConversionClip, 1f, false, 1f, 0f);

		yield return new WaitForSeconds(convertWarmupTime);

		// The basket is copied because ConvertTape removes entries from objectsInBasket, and
		// looping over the live list would skip items. With 3 objects and the default timings this
		// takes about 2 s warmup plus 3 × 1 s, since a wait also follows the last tape.
		GucciPhysicsObject[] objCopy = new GucciPhysicsObject[objectsInBasket.Count];
		objectsInBasket.CopyTo(objCopy);
		
		for(int i = 0; i < objCopy.Length; i++) {
			ConvertTape(objCopy[i]);
			yield return new WaitForSeconds(timeBetweenConversion);
		}

		// Cleared only after every tape is made; until then OnPressConvertButton refuses to start
		// another run.
		_isConverting = false;

		UpdateStatusText();

		Debug.Log("done");

		tapeDoor.SetActive(true);
		Fungus.iTween.MoveTo(tapeDoor, Fungus.iTween.Hash("time", 1f, "y", -1f, "easetype", Fungus.iTween.EaseType.easeOutExpo));
	}

	public void OnPressConvertButton() {

		if(_isConverting) {
			Debug.Log("failed here");
			return;
		}

		// The coroutine keeps running on its own while the player is sent out of the interface at
		// once.
		StartCoroutine(TryPlayConversion());

		playerInterface.OnTryExitInterface();
	}

	private void UpdateStatusText() {

		string str = string.Empty;

		// The button is interactable only while the basket has entries.
		if(objectsInBasket.Count > 0) {
			str = "Ready for conversion:" + "\n";
			for(int i = 0; i < objectsInBasket.Count; i++) {
				str += "-" + objectsInBasket[i].name + "\n";
			}
			uiConvertButton.interactable = true;
		}else{
			str = noObjectsText;
			uiConvertButton.interactable = false;
		}

		uiStatusText.text = str;
	}

	/// <summary>
	/// Any GucciPhysicsObject refreshes the text, but only those flagged canBeConvertedIntoMusic
	/// join the basket.
	/// </summary>
	private void OnTriggerEnter(Collider c) {
		GucciPhysicsObject gPhys = c.GetComponent<GucciPhysicsObject>();
		if(gPhys != null) {
			if(gPhys.canBeConvertedIntoMusic) {
				AddGPhysToList(gPhys);
			}
			UpdateStatusText();
		}
	}

	private void OnTriggerExit(Collider c) {
		GucciPhysicsObject gPhys = c.GetComponent<GucciPhysicsObject>();
		if(gPhys != null) {
			if(gPhys.canBeConvertedIntoMusic) {
				RemoveGPhysFromList(gPhys);
			}
			UpdateStatusText();
		}
	}

	private void AddGPhysToList(GucciPhysicsObject gPhys) {
		// The Contains check keeps an object from being listed twice if its enter event repeats.
		if (!objectsInBasket.Contains (gPhys)) {
			objectsInBasket.Add(gPhys);
			Debug.Log("Added gphys to list");
		}
	}

	private void RemoveGPhysFromList(GucciPhysicsObject gPhys) {
		if(objectsInBasket.Contains (gPhys)) {
			objectsInBasket.Remove(gPhys);
			Debug.Log("Removed gphys from list");
		}
	}
}
