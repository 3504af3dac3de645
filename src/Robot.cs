using UnityEngine;

/// <summary>
/// The robot companion, on the object named and tagged "Robot". It registers in Awake so that
/// GameManager's start finds it.
/// </summary>
public class Robot : MonoBehaviour
{
    public bool startFrozenInPlace = true;
    public AudioClip buttonPressClip;

    void Awake()
    {
        RM.robot = this;
    }
}
