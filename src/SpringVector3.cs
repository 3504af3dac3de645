using UnityEngine;

/// <summary>
/// A damped spring stepped by Time.deltaTime: CurrentPos is pulled toward TargetValue.
/// </summary>
[System.Serializable]
public class SpringVector3
{
    public float stiffness = 100.0f;
    public float damping = 10.0f;

    [HideInInspector]
    public Vector3 TargetValue;
    [HideInInspector]
    public Vector3 CurrentPos;
    Vector3 _velocity;

    public void Update()
    {
        _velocity += ((TargetValue - CurrentPos) * stiffness - _velocity * damping) * Time.deltaTime;
        CurrentPos += _velocity * Time.deltaTime;
    }
}
