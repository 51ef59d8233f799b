// Stand-in for LeanTween (LeanTween, LTDescr, LeanTweenType): tweens advanced each frame in scaled time by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeInCirc, easeOutExpo,
    easeOutBounce, easeOutElastic, punch
}

public class LTDescr
{
    const float Epsilon = 1e-5f;

    public int id { get; internal set; }

    internal GameObject target;
    internal bool hasTarget;
    internal bool dead;
    internal float time;
    internal Vector3? from;
    // Called once the delay is over: captures the start state and returns the step that applies
    // an eased ratio and gives the value passed to onUpdate.
    internal Func<LTDescr, Func<float, float>> begin;

    float delay;
    double passed;
    bool started;
    int legsDone;
    bool pingPong, completeOnRepeat;
    LeanTweenType ease = LeanTweenType.linear;
    AnimationCurve curve;
    Func<float, float> step;
    Action onStart, onComplete;
    Action<float> onUpdate;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; curve = null; return this; }
    public LTDescr setEase(AnimationCurve easeCurve) { curve = easeCurve; return this; }
    public LTDescr setFrom(Vector3 from) { this.from = from; return this; }
    public LTDescr setFrom(float from) { this.from = new Vector3(from, from, from); return this; }
    public LTDescr setLoopPingPong() { pingPong = true; return this; }
    public LTDescr setOnCompleteOnRepeat(bool isOn) { completeOnRepeat = isOn; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// <summary>Advances by dt; true when the tween has finished.</summary>
    internal bool Advance(float dt)
    {
        passed += dt;
        if (passed + Epsilon < delay) return false;
        if (!started)
        {
            started = true;
            if (begin != null) step = Guard(() => begin(this));
            Call(onStart);
            if (dead) return true;
        }

        float run = (float)(passed - delay);
        if (!pingPong)
        {
            float ratio = time <= 0f || run + Epsilon >= time ? 1f : run / time;
            Apply(ratio);
            if (dead) return true;
            if (ratio < 1f) return false;
            dead = true;
            Call(onComplete);
            return true;
        }

        int legs = time > 0f ? (int)(run / time) : 0;
        float r = time > 0f ? (run - legs * time) / time : 0f;
        for (; legsDone < legs && !dead; legsDone++)
            if (completeOnRepeat) Call(onComplete);
        Apply(legs % 2 == 0 ? r : 1f - r);
        return dead;
    }

    void Apply(float ratio)
    {
        float eased = curve != null ? curve.Evaluate(ratio) : Ease(ease, ratio);
        float value = step != null ? Guard(() => step(eased)) : eased;
        if (onUpdate != null && !dead) Call(() => onUpdate(value));
    }

    static void Call(Action callback)
    {
        if (callback == null) return;
        // A throwing callback is logged and swallowed, so this tween and the rest in the same
        // Update carry on. In LeanTween the exception leaves its update loop.
        try { callback(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static T Guard<T>(Func<T> f)
    {
        try { return f(); }
        catch (Exception e) { Debug.LogException(e); return default(T); }
    }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case LeanTweenType.easeOutBounce: return Bounce(t);
            case LeanTweenType.easeOutElastic:
                return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * 2f * Mathf.PI / 3f) + 1f;
            case LeanTweenType.punch: return Mathf.Sin(t * Mathf.PI * 3f) * (1f - t);   // out to the target and back to the start
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;
    static int lastId;

    void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.dead) continue;
            if (d.hasTarget && d.target == null) d.dead = true;
            else if (d.Advance(dt)) d.dead = true;
        }
        tweens.RemoveAll(d => d.dead);
    }

    void OnDestroy()
    {
        if (runner != this) return;
        tweens.Clear();
        runner = null;
    }

    static LTDescr Add(GameObject target, float time, Func<LTDescr, Func<float, float>> begin)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        LTDescr d = new LTDescr { id = ++lastId, target = target, hasTarget = target != null, time = time, begin = begin };
        tweens.Add(d);
        return d;
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

    static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

    // Tween of a Vector3 read and written through the given accessors, from its value at start (or setFrom) to `to`.
    static LTDescr Vector(GameObject go, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> to)
    {
        return Add(go, time, d =>
        {
            Vector3 start = d.from ?? get();
            Vector3 end = to(start);
            return e => { set(Lerp(start, end, e)); return e; };
        });
    }

    // Euler target reached by the shorter way round on each axis.
    static Func<Vector3, Vector3> Angles(Vector3 to)
    {
        return s => s + new Vector3(Mathf.DeltaAngle(s.x, to.x), Mathf.DeltaAngle(s.y, to.y), Mathf.DeltaAngle(s.z, to.z));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.position, v => t.position = v, s => to);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.localPosition, v => t.localPosition = v, s => to);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.localPosition, v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), s => new Vector3(to, s.y, s.z));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), s => new Vector3(s.x, to, s.z));
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, v.z), s => new Vector3(s.x, s.y, to));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), s => new Vector3(s.x, to, s.z));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.localScale, v => t.localScale = v, s => to);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.localScale, v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z), s => new Vector3(s.x, to, s.z));
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.eulerAngles, v => t.eulerAngles = v, Angles(to));
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.localEulerAngles, v => t.localEulerAngles = v, Angles(to));
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, time, () => t.localEulerAngles, v => t.localEulerAngles = new Vector3(t.localEulerAngles.x, v.y, t.localEulerAngles.z), s => new Vector3(s.x, s.y + Mathf.DeltaAngle(s.y, to), s.z));
    }

    /// <summary>Turns by add degrees about the world axis.</summary>
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, d =>
        {
            Quaternion start = t.rotation;
            return e => { t.rotation = Quaternion.AngleAxis(add * e, axis) * start; return e; };
        });
    }

    /// <summary>Turns by add degrees about the local axis.</summary>
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, d =>
        {
            Quaternion start = t.localRotation;
            return e => { t.localRotation = start * Quaternion.AngleAxis(add * e, axis); return e; };
        });
    }

    /// <summary>Tweens the colour of the object's Renderer material.</summary>
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        Renderer renderer = gameObject.GetComponent<Renderer>();
        return Add(gameObject, time, d =>
        {
            Color start = renderer.material.color;
            return e =>
            {
                renderer.material.color = new Color(Lerp(start.r, to.r, e), Lerp(start.g, to.g, e), Lerp(start.b, to.b, e), Lerp(start.a, to.a, e));
                return e;
            };
        });
    }

    /// <summary>onUpdate gets the value between from and to.</summary>
    public static LTDescr value(float from, float to, float time)
    {
        return Add(null, time, d => e => Lerp(from, to, e));
    }

    /// <summary>callback runs as the onComplete of a tween that lasts delayTime.</summary>
    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, delayTime, null).setOnComplete(callback);
    }

    public static void cancel(int uniqueId)
    {
        foreach (LTDescr d in tweens)
            if (d.id == uniqueId) d.dead = true;
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
            if (d.hasTarget && d.target == gameObject) d.dead = true;
    }

    public static bool isTweening(int uniqueId)
    {
        return tweens.Exists(d => d.id == uniqueId && !d.dead);
    }
}
