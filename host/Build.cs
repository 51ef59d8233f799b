// Small helpers to build objects in code as a scene or prefab holds them: placeholders for art and GUI widgets.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Builder
{
    /// <summary>A new object under parent (or at the top), optionally inactive.</summary>
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Go(string name, GameObject parent, bool active = true)
    {
        return Go(name, parent != null ? parent.transform : null, active);
    }

    public static GameObject At(this GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Tag(this GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    /// <summary>A child object carrying one component.</summary>
    public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    public static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger, bool enabled = true)
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.size = new Vector3(x, y, z);
        c.isTrigger = trigger;
        c.enabled = enabled;
        return c;
    }

    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel l = Add<UILabel>(name, parent);
        l.text = text;
        return l;
    }

    /// <summary>A GUI panel: an object with a UIPanel, so the screen lists it while it is active.</summary>
    public static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<UIPanel>();
        return go;
    }

    public static void Off(params GameObject[] objects)
    {
        foreach (GameObject go in objects) go.SetActive(false);
    }

    /// <summary>
    /// Sets every reference field the inspector shows (public or [SerializeField], not hidden) that
    /// is still empty, or only the named ones, to a blank placeholder made under parent: a child
    /// object named after the field carrying the component the field asks for (recursively filled
    /// for the game's own components), shared placeholder art, or the data asset of that type.
    /// </summary>
    public static T Fill<T>(T c, GameObject parent = null, params string[] only) where T : Component
    {
        Transform under = parent != null ? parent.transform : c.transform;
        foreach (FieldInfo f in Fields(c.GetType()))
        {
            if (only.Length > 0 && !only.Contains(f.Name)) continue;
            object current = f.GetValue(c);
            if (current is Object unityObject ? unityObject != null : current != null) continue;
            object v = Placeholder(f.FieldType, f.Name, under);
            if (v != null) f.SetValue(c, v);
        }
        return c;
    }

    static FieldInfo[] Fields(Type t)
    {
        return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(HideInInspector), false))
            .ToArray();
    }

    static object Placeholder(Type t, string name, Transform parent)
    {
        if (t == typeof(GameObject)) return Go(name, parent);
        if (t == typeof(Transform)) return Go(name, parent).transform;
        if (t == typeof(AnimationCurve)) return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        if (typeof(ScriptableObject).IsAssignableFrom(t)) return typeof(Assets).GetMethod("One").MakeGenericMethod(t).Invoke(null, null);
        if (typeof(Component).IsAssignableFrom(t))
        {
            Type make = t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(MeshRenderer) : t;
            Component c = Go(name, parent).AddComponent(make);
            if (make.Assembly == typeof(GameManager).Assembly) Fill(c);
            return c;
        }
        if (typeof(Object).IsAssignableFrom(t)) return Assets.Art(t, name);
        return null;
    }

    /// <summary>
    /// Binds a press on go to target's method, as the scene's NGUI onClick / onChange does; a
    /// toggle passes its new value to the method whenever its value changes.
    /// </summary>
    public static GameObject Bind(GameObject go, Component target, string method)
    {
        Bound bound = go.AddComponent<Bound>();
        bound.target = target;
        bound.method = method;
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null) toggle.onChange.Add(() => target.GetType().GetMethod(method).Invoke(target, new object[] { toggle.value }));
        return go;
    }

}

/// <summary>
/// The method the scene binds to a button or toggle (its NGUI onClick / onChange): what a press on
/// this object calls. `call` presses only objects active in their hierarchy that carry one.
/// </summary>
public class Bound : MonoBehaviour
{
    public Component target;
    public string method;
}
