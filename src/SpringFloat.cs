using UnityEngine;

/// <summary>
/// A damped spring stepped by Time.deltaTime: CurrentValue is pulled toward TargetValue.
/// </summary>
[System.Serializable]
public class SpringFloat
{
    public float stiffness = 100.0f;
    public float damping = 10.0f;

    [HideInInspector]
    public float TargetValue;
    [HideInInspector]
    public float CurrentValue;
    [HideInInspector]
    public float CurrentVelocity;

    public void Update()
    {
        // The velocity is updated first, which keeps stiff springs stable at frame rate.
        CurrentVelocity += ((TargetValue - CurrentValue) * stiffness - CurrentVelocity * damping) * Time.deltaTime;
        CurrentValue += CurrentVelocity * Time.deltaTime;
    }
}
