/*
 * ApplyEase passes linear progress t through the selected easing curve from 0 to 1 and hands the
 * eased value to a subclass. Vector3Applier then interpolates between its start and end vectors
 * with that value.
 */
using UnityEngine;

public abstract class EaseApplier : MonoBehaviour {
    public TorvaBexEasing.EaseType EaseType = TorvaBexEasing.EaseType.Linear;

    public void ApplyEase(float t) {
        InternalApplyEase(TorvaBexEasing.Ease(0f, 1f, t, EaseType));
    }

    protected abstract void InternalApplyEase(float t);
}

public abstract class EaseApplier<T> : EaseApplier {
    public T StartValue;
    public T EndValue;
}


public abstract class Vector3Applier : EaseApplier<Vector3> {
    protected Vector3 GetEasedVector3(float t) {        
        return TorvaBexEasing.Ease(StartValue, EndValue, t);
    }

    protected override void InternalApplyEase(float t) {
        ApplyVector3(GetEasedVector3(t));
    }

    protected abstract void ApplyVector3(Vector3 vec3);
}
