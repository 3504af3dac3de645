/*
 * Raises or lowers a desk lid by setting its hinge spring target to 0 or 90 degrees and writing
 * the copied spring back to the hinge.
 */
using UnityEngine;

public class FliptopDesk : MonoBehaviour {

    public HingeJoint hinge;
    public void OnChangeDeskState(bool up)
    {
        JointSpring j = hinge.spring;
        if (up)
            j.targetPosition = 0;
        else
            j.targetPosition = 90;

        hinge.spring = j;
    }
}
