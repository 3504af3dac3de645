// Stand-ins for the smaller outside packages the scripts use: the SuperSplines path, the CameraFade
// screen fade, the first-person controller scripts, the Amplify Color and image-effect components
// (which keep their settings; nothing is drawn), and Google2u's row interface.
using System;
using UnityEngine;

namespace SuperSplines
{
    /// <summary>A path through its node transforms, interpolated linearly by t from 0 to 1.</summary>
    public class Spline : MonoBehaviour
    {
        public Transform[] nodes;

        public Vector3 GetPositionOnSpline(float t)
        {
            float f = Mathf.Clamp01(t) * (nodes.Length - 1);
            int i = Math.Min((int)f, nodes.Length - 2);
            return Vector3.Lerp(nodes[i].position, nodes[i + 1].position, f - i);
        }

        public Quaternion GetOrientationOnSpline(float t)
        {
            Vector3 tangent = GetPositionOnSpline(t + 0.01f) - GetPositionOnSpline(t - 0.01f);
            return Quaternion.LookRotation(tangent, Vector3.up);
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class Vortex : MonoBehaviour
    {
        public float angle = 50;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity = 0.375f;
    }
}

namespace Google2u
{
    public interface IGoogle2uRow { }
}

/// <summary>A full-screen colour overlay faded over time; it calls onFinish when the fade ends.</summary>
public class CameraFade : MonoBehaviour
{
    static CameraFade _instance;
    public Color fadeColor;
    public float alpha;
    float _from, _to, _duration, _elapsed;
    bool _fading;
    Action _onFinish;

    public static CameraFade instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("CameraFade").AddComponent<CameraFade>();
            return _instance;
        }
    }

    public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay = 0, Action OnFadeFinish = null)
    {
        CameraFade fade = instance;
        fade.fadeColor = newScreenOverlayColor;
        fade._from = isFadeIn ? newScreenOverlayColor.a : 0;
        fade._to = isFadeIn ? 0 : newScreenOverlayColor.a;
        fade.alpha = fade._from;
        fade._duration = fadeDuration;
        fade._elapsed = 0;
        fade._onFinish = OnFadeFinish;
        fade._fading = true;
    }

    void Update()
    {
        if (!_fading)
            return;
        _elapsed += Time.deltaTime;
        alpha = Mathf.Lerp(_from, _to, _elapsed / Mathf.Max(_duration, 1e-4f));
        if (_elapsed >= _duration)
        {
            _fading = false;
            if (_onFinish != null)
                _onFinish();
        }
    }
}

public class FirstPersonDrifter : MonoBehaviour
{
    public float gravity = 10;
    public GameObject shadowProjector;
}

public class MouseLook : MonoBehaviour { }
public class HeadBob : MonoBehaviour { }
public class CameraZoom : MonoBehaviour { }

public class LockMouse : MonoBehaviour
{
    public void LockCursor(bool lockCursor)
    {
        Cursor.lockState = lockCursor ? CursorLockMode.Locked : CursorLockMode.None;
    }
}

public class AmplifyColorEffect : MonoBehaviour
{
    public Texture LutTexture;
}

public class AmplifyColorVolume : MonoBehaviour { }
