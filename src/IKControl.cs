/*
 * Drives the Animator's inverse kinematics on each IK pass: while ikActive is set, the gaze
 * follows lookObj and the right hand is pinned to rightHandObj's position and rotation at full
 * weight. When it is cleared, the right-hand and look-at weights drop to zero. The Animator is
 * cached in Start, and nothing is done while it is missing.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]

public class IKControl : MonoBehaviour {

    protected Animator animator;

    public bool ikActive = false;
    public Transform rightHandObj = null;
    public Transform lookObj = null;

	// Use this for initialization
	void Start () 
    {
        animator = GetComponent<Animator>();
	}
	
	/// <summary>
	/// Unity calls this during the IK pass, which only runs for Animator layers that have IK Pass
	/// enabled.
	/// </summary>
	void OnAnimatorIK()
    {
        if(animator)
        {
            if(ikActive)
            {
                if(lookObj != null)
                {
                    animator.SetLookAtWeight(1f);
                    animator.SetLookAtPosition(lookObj.position);
                }

                if(rightHandObj != null)
                {
                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
                }
            }

            else
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                animator.SetLookAtWeight(0);
            }
        }
    }
}
