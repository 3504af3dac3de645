using UnityEngine;

/// <summary>
/// Eases the transform's local position from StartValue to EndValue.
/// </summary>
public class PositionApplier : Vector3Applier {
    protected override void ApplyVector3(Vector3 vec3) {
        transform.localPosition = vec3;
    }
}
