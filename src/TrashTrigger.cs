/*
 * Destroys anything on the "Draggable" layer that enters this trigger, except objects tagged
 * "Robot", and plays a sound at the trash position.
 */
using UnityEngine;

public class TrashTrigger : MonoBehaviour {

	public AudioClip destructionClip;

	private void OnTriggerEnter(Collider other) {

		if (other.gameObject.layer == LayerMask.NameToLayer("Draggable") && other.gameObject.CompareTag("Robot") == false) {
			DestroyObject(other.gameObject);
		}

	}

	private void DestroyObject(GameObject obj) {

		Debug.Log("Destroying " + obj.name);
		AudioClipUtil.PlayClipAtPoint(destructionClip, transform.position, Random.Range(0.75f, 1.25f), false, 1f);

		// A GucciPhysicsObject gets OnPlayerDestroy before its object is destroyed.
		if(obj.GetComponent<GucciPhysicsObject>()) {
			obj.GetComponent<GucciPhysicsObject>().OnPlayerDestroy();
		}

		Destroy(obj);
	}

}
