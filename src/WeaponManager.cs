/*
 * Moves the current weapon between a holster and an equipped pose with a spring, and handles
 * firing while it is equipped. SetEquip picks the target transform, shows or hides the weapon and
 * restarts the spring at 0. Update, only while equipped, steps the spring, eases the weapon toward
 * the target and fires on Fire1 when the player has control. Firing snaps the weapon to
 * fireTransform and resets the spring, so the next frames ease it back.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {

	public Transform currentWeapon;
	public Transform equippedTransform;
	public Transform holsterTransform;
	public Transform fireTransform;
	private Transform _targetTransform;
	
	public SpringFloat movementSpring;

	private bool _isEquipped;

	public AudioClip equipClip;
	public AudioClip shootClip;


	private void Start() {
		RM.weaponManager = this;
		_targetTransform = holsterTransform;
		movementSpring.TargetValue = 1f;
		currentWeapon.gameObject.SetActive(_isEquipped);
	}

	public void SetEquip(bool isEquipped) {
		_isEquipped = isEquipped;

		if(_isEquipped) {
			_targetTransform = equippedTransform;
		}else{
			_targetTransform = holsterTransform;
		}

		currentWeapon.gameObject.SetActive(isEquipped);
		movementSpring.CurrentValue = 0f;

		if(equipClip != null) {
			AudioClipUtil.PlayClip(equipClip, Random.Range(0.8f, 1.2f), false, 1f, 0f);
		}

	}

	private void Update() {
		
		if (_isEquipped) {

			if(Input.GetButtonDown("Fire1") && RM.control.CompareState(ControlManager.State.PlayerControl)) {
				TryShoot();
			}

			movementSpring.Update();

			// The spring value is the lerp fraction each frame: 0 leaves the weapon in place and 1
			// puts it on the target.
			currentWeapon.position = Vector3.Lerp(currentWeapon.position, _targetTransform.position, movementSpring.CurrentValue);
			currentWeapon.rotation = Quaternion.Slerp(currentWeapon.rotation, _targetTransform.rotation, movementSpring.CurrentValue);
		}
	}

	private void TryShoot() {
		
		if(shootClip != null) {
			AudioClipUtil.PlayClip(shootClip, Random.Range(2f, 2.5f), false, 1f, 0f);
		}

		currentWeapon.position = fireTransform.position;
		currentWeapon.rotation = fireTransform.rotation;

		movementSpring.CurrentValue = 0f;

		// Shows a red screen flash at 0.4 alpha.
		CameraFade.StartAlphaFade(new Color(1, 0, 0, 0.4f), true, 0.5f);

		if (Globals.debugMode == true) {
			TorvaBexDebugLines.AddRay(equippedTransform.position, equippedTransform.forward * -100f, Color.red, 3f);
			TorvaBexDebugLines.AddSphere(equippedTransform.position, 0.1f, Color.red, 1.5f);
		}

		// Every shot ends by sending this error text to the game's console through RM.gameManager.
		RM.gameManager.ForceConsoleError("<color=red>ERROR! WEAPON_PISTOL bulletCapacity type not found!</color>");
	}

}
