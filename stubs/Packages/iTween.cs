// Stand-in for the iTween tweening library: each call adds an iTween component to the target that
// eases its scale, rotation or position over time and removes itself when done, unless it loops.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo, easeOutBack, easeInBounce, easeInOutCirc }
    public enum LoopType { none, loop }
    enum Kind { Scale, Rotate, Move, Shake }

    Kind _kind;
    Vector3 _from, _to, _amount;
    Quaternion _startRotation;
    float _time = 1f, _elapsed;
    /// <summary>
    /// The default ease here is linear, unlike iTween, whose default ease is easeOutExpo.
    /// </summary>
    EaseType _ease = EaseType.linear;
    LoopType _loop = LoopType.none;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // Arguments are read in pairs, and a trailing key with no value is silently dropped.
        // iTween itself logs an error and returns null when the count is odd.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale, target.transform.localScale, (Vector3)args["scale"]);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.localScale;
        target.transform.localScale = (Vector3)args["scale"];
        Launch(target, args, Kind.Scale, (Vector3)args["scale"], end);
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate, Vector3.zero, Axes(args, Vector3.zero));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move, target.transform.position, Axes(args, target.transform.position));
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Shake, Vector3.zero, Axes(args, Vector3.zero));
    }

    static Vector3 Axes(Hashtable args, Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._from = from;
        tween._to = to;
        tween._amount = to;
        tween._startRotation = target.transform.localRotation;
        // Only scale, x, y, z, time, easetype and looptype are read, and keys match
        // case-sensitively. iTween lowercases keys and also honours others such as delay and
        // oncomplete, which this stub ignores.
        if (args.ContainsKey("time")) tween._time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("easetype")) tween._ease = (EaseType)args["easetype"];
        if (args.ContainsKey("looptype")) tween._loop = (LoopType)args["looptype"];
    }

    void Update()
    {
        _elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(_elapsed / Mathf.Max(_time, 1e-4f));
        float e = Ease(_ease, t);
        switch (_kind)
        {
            case Kind.Scale: transform.localScale = Vector3.LerpUnclamped(_from, _to, e); break;
            case Kind.Move: transform.position = Vector3.LerpUnclamped(_from, _to, e); break;
            case Kind.Rotate: transform.localRotation = _startRotation * Quaternion.Euler(_amount * e); break;
            case Kind.Shake:
                Vector3 shake = Vector3.Scale(_amount, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1 - t);
                transform.localRotation = _startRotation * Quaternion.Euler(shake);
                break;
        }
        if (t < 1)
            return;
        if (_loop == LoopType.loop)
            _elapsed = 0;
        else
            Destroy(this);
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            case EaseType.easeOutBack: return 1 + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (float)Math.Pow(t - 1, 2);
            case EaseType.easeInBounce: return 1 - OutBounce(1 - t);
            case EaseType.easeInOutCirc:
                return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1) / 2;
            default: return t;
        }
    }

    static float OutBounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
