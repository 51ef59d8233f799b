// Stand-in for iTween (Hash, Init, ShakePosition, ValueTo, Stop): each tween is an iTween component on its target, advanced in Update by Time.deltaTime.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutQuad }

    Hashtable args;
    bool shake;
    float time, delay, elapsed;
    bool started;
    Vector3 origin;

    /// <summary>Pairs of key and value; keys are matched without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void Init(GameObject target) { }

    /// <summary>After "delay", shakes the local position by up to "amount", fading over "time", then puts it back.</summary>
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, true); }

    /// <summary>After "delay", calls the method named "onupdate" on the target's behaviours with a value going from "from" to "to" over "time".</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, false); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Hashtable args, bool shake)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.shake = shake;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started)
        {
            started = true;
            origin = transform.localPosition;
        }
        float r = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;

        if (shake)
        {
            Vector3 a = (Vector3)args["amount"] * (1f - r);
            transform.localPosition = origin + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
        }
        else
        {
            float from = Convert.ToSingle(args["from"]);
            float to = Convert.ToSingle(args["to"]);
            float e = args["easetype"] is EaseType easeType && easeType == EaseType.easeOutQuad ? r * (2f - r) : r;
            Send(args["onupdate"] as string, from + (to - from) * e);
        }

        if (r >= 1f)
        {
            enabled = false;
            Destroy(this);
        }
    }

    void Send(string method, float value)
    {
        if (method == null) return;
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(float) }, null);
                if (m == null) continue;
                try { m.Invoke(behaviour, new object[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                break;
            }
        }
    }
}
