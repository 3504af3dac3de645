/*
 * Counts tapes held in tape holders, shows the count as "n / minTapesForMeter" and as a meter
 * whose height scale is the filled fraction, and fires onCollectedEnoughTapes once when the count
 * first reaches the minimum. It registers itself as RM.tapeWall in Start so holders can report to
 * it.
 */
using UnityEngine;
using UnityEngine.Events;

public class TapeWall : MonoBehaviour {

	public Transform meter;
	public int minTapesForMeter = 5;
	private float meterT;
	private int currentTapes = 0;

	public GameObject exporterLock;
	public GameObject exporterDoor;
	public ParticleSystem doorShakeParticles;

	public UnityEvent onCollectedEnoughTapes;

	private bool playedEvent = false;

	public AudioClip doorJamSound;

	public TextMesh textMeshCounter;

	public BlockTrigger tapeWallConvos;

	private void Start() {
		RM.tapeWall = this;
	}

	public void OnSetTape(bool added) {

		if(added) {
			currentTapes++;
		}else {
			currentTapes--;
		}

		Debug.Log("current tapes is now " + currentTapes);

		UpdateMeter();

		// With the default 5, wall conversations are blocked at 4 and 5 tapes and allowed at any
		// other count.
		if(currentTapes == minTapesForMeter || currentTapes == minTapesForMeter - 1) {
			tapeWallConvos.canExecute = false;
		}else{
			tapeWallConvos.canExecute = true;
		}

	}

	public void SetDoorShake() {
		iTween.ShakeRotation(exporterLock, iTween.Hash("x", 15f, "time", 2f, "looptype", iTween.LoopType.loop));
		iTween.ShakeRotation(exporterDoor, iTween.Hash("z", 2f, "time", 2f, "looptype", iTween.LoopType.loop));
		doorShakeParticles.Play();
		AudioClipUtil.PlayClip(doorJamSound, 1f, false, 1f, 0f);
	}

	public void UpdateMeter() {

		Vector3 scale = Vector3.one;

		textMeshCounter.text = currentTapes.ToString() + " / " + minTapesForMeter.ToString();

		// Example: 3 of 5 gives 0.6; 7 of 5 is clamped to 1.
		scale.y = (float)currentTapes / minTapesForMeter;
		scale.y = Mathf.Clamp01(scale.y);
		meter.localScale = scale;

		// playedEvent keeps the event and the looping door shake from starting again if the count
		// drops and climbs back.
		if(playedEvent==false) {
			if (currentTapes >= minTapesForMeter) {
				playedEvent = true;
				onCollectedEnoughTapes.Invoke();
				SetDoorShake();
			}
		}

	}

}
