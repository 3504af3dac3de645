using UnityEngine;

/// <summary>
/// Applies torque that turns the body's up axis back toward world up.
/// </summary>
public class HoverStabilizer : MonoBehaviour {

    public float stability = 0.5f;
    public float speed = 5;
	void FixedUpdate () {
        // The up vector is rotated by the predicted spin, in degrees, scaled by stability / speed.
        Vector3 rotationVelocity = Quaternion.AngleAxis(GetComponent<Rigidbody>().angularVelocity.magnitude * Mathf.Rad2Deg * stability / speed, GetComponent<Rigidbody>().angularVelocity) * transform.up;
        Vector3 torqueVector = Vector3.Cross(rotationVelocity, Vector3.up);
        GetComponent<Rigidbody>().AddTorque(torqueVector * speed * speed);
    }
}
