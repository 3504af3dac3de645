/*
 * Keeps a rigidbody floating by pushing it with a spring-damper force toward a target height that
 * wobbles on a sine wave, and can also pull it sideways toward a followed object. When following,
 * the target is the followed object's height plus hoverHeight, raised when the ground found by a
 * downward raycast lies higher. Otherwise hoverHeight is used as a world height.
 */
using UnityEngine;

public class Hover : MonoBehaviour {


    public float hoverHeight;
    public float followForce;

    public float spring = 100.0f;
    public float damp = 10.0f;
    public float heightWobble = 3;
    public float wobbleSpeed = 1;

    public Transform followObject;
    public bool following = true;

	void FixedUpdate () {

        HoverUpdate();
        if (following)
            FollowObject();
	}

    void FollowObject()
    {
        float posx = followObject.position.x - transform.position.x;
        float posz = followObject.position.z - transform.position.z;

        // The force grows with the horizontal offset only; height is left to HoverUpdate.
        Vector3 followVec = new Vector3(posx, 0, posz) * followForce;
        GetComponent<Rigidbody>().AddForce(followVec);
    }

    void HoverUpdate()
    {
        float targetHeight = hoverHeight;
        float wobble = Mathf.Sin(Time.time*wobbleSpeed);

        if (following)
        {
            targetHeight = followObject.transform.position.y + hoverHeight ;

            //lets see if theres ground

            float groundY = GetGroundHeight();
            if(groundY > targetHeight)
            {
                targetHeight = groundY + hoverHeight;
            }
        }



        targetHeight += (wobble*heightWobble);
        // A constant downward push of a fifth of the body's weight is added each step. With spring
        // 100 and the body 0.5 below the target, the spring adds 50 upward before damping.
        Vector3 down = GetComponent<Rigidbody>().mass * Physics.gravity * 0.2f;
        float relativeHeight = targetHeight - transform.position.y;
        float f = relativeHeight * spring;

        f -= GetComponent<Rigidbody>().GetPointVelocity(transform.position).y * damp;
        GetComponent<Rigidbody>().AddForceAtPosition(down + f * Vector3.up, transform.position);
    }

    float GetGroundHeight()
    {
        RaycastHit hit;
        // The value stays at negative infinity when nothing is hit within 100 units, so the ground
        // never overrides the follow height.
        float y = float.NegativeInfinity;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 100))
        {
            if (Globals.debugMode)
            {
                TorvaBexDebugLines.AddLine(transform.position, hit.point, Color.blue, 0);
                TorvaBexDebugLines.AddCircle(hit.point, 1, Vector3.up, Color.blue, 0);
            }
            y = hit.point.y;
        }
        return y;
    }
}
