/*
 * Acts as a socket for objects tagged "Tape": a touching tape is snapped to this transform and
 * made kinematic, and it counts as released as soon as its Rigidbody stops being kinematic. Each
 * set or eject is reported to RM.tapeWall and RM.rack with the tape's songIndex. After any eject
 * every holder in the scene starts a one-second cooldown in which it accepts no tape.
 */
using UnityEngine;
using UnityEngine.Events;

public class TapeHolder : MonoBehaviour {

	private Transform tapeLocation;
	private GameObject _currentTape;
	private float resetTime = 1f;
	private float timer;

	public bool setTapeToExport = false;

	public UnityEvent onTapeSet;
	public UnityEvent onTapeEject;

	private void Start() {
		tapeLocation = transform;
	}

	private void OnTriggerEnter(Collider c) {

		// Rejects the tape already held and any tape during cooldown.
		if(c.gameObject.CompareTag("Tape") && c.gameObject != _currentTape && timer <= 0) {
			Debug.Log("Collided with a tape");
			if(_currentTape == null) {
				SetTape(c.gameObject);
			}
		}

	}

	private void Update() {

		// Release is detected by polling: whatever turns isKinematic off frees this holder.
		if (_currentTape != null && !_currentTape.GetComponent<Rigidbody>().isKinematic) {
			EjectTape();
		}

		if(timer > 0) {
			timer -= 1f * Time.deltaTime;
		}


	}

	public void SetTape(GameObject newTape) {

		// Releases a previously held tape first, so the wall's count drops before it rises again.
		EjectTape();

		RM.tapeWall.OnSetTape(true);
		onTapeSet.Invoke();

		newTape.GetComponent<Rigidbody>().isKinematic = true;
		newTape.transform.position = tapeLocation.position;
		newTape.transform.rotation = tapeLocation.rotation;

		if(setTapeToExport == true) {
			RM.rack.OnRackChange(newTape.GetComponent<Tape>().songIndex, true);
		}

		_currentTape = newTape;

		if(RM.robot != null) {
			AudioClipUtil.PlayClip(RM.robot.buttonPressClip, Random.Range(0.8f, 1.2f), false, 1f, 0f);
		}

	}

	public void SetCooldownTimer() {
		timer = resetTime;
	}

	private void EjectTape() {

		if(_currentTape != null) {
			RM.tapeWall.OnSetTape(false);
			onTapeEject.Invoke();
			Debug.Log("Ejecting Tape");
			_currentTape.GetComponent<Rigidbody>().isKinematic = false;
			// The rack is told about removal on every eject, whichever value setTapeToExport has.
			RM.rack.OnRackChange(_currentTape.GetComponent<Tape>().songIndex, false);
			_currentTape = null;

			TapeHolder[] holderArray = FindObjectsOfType<TapeHolder>();

			for (int i = 0; i < holderArray.Length; i++) {
				holderArray[i].SetCooldownTimer();
			}

		}
	}

}
