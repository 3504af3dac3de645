/*
 * Toggles a switch between two states. It rotates switchTrans about X to rotationLimits.y when on
 * and to rotationLimits.x when off, plays a click if a clip is set, and raises onSwitchOn or
 * onSwitchOff.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Lightswitch : MonoBehaviour
{
    public Transform switchTrans;
    public AudioClip switchClip;
    public Vector2 rotationLimits;

    public UnityEvent onSwitchOn;
    public UnityEvent onSwitchOff;

    private bool switchOn = false;
    public bool startOn = false;
    

	// Use this for initialization
	void Start () 
    {
        // switchOn is seeded opposite to startOn so the following SetSwitch sees a change and
        // applies the start state, firing its event.
        switchOn = !startOn;
        SetSwitch(!switchOn);
    }

    public void OnToggleSwitch()
    {
        SetSwitch(!switchOn);
    }

    private void SetSwitch(bool isOn)
    {
        if(switchOn != isOn)
        {
            Vector3 trans = switchTrans.localRotation.eulerAngles;

            if(isOn)
            {
                trans.x = rotationLimits.y;
                onSwitchOn.Invoke();
            }
            else
            {
                trans.x = rotationLimits.x;
                onSwitchOff.Invoke();
            }

            switchTrans.localRotation = Quaternion.Euler(trans);
            if(switchClip)
                AudioClipUtil.PlayClip(switchClip, Random.Range(0.9f, 1.1f), false, 1f);
            switchOn = isOn;
        }
        else
        {
            Debug.LogWarning("Tried to set switch to the same state");
        }
    }
}
