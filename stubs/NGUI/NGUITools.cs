// Stand-in for NGUI's helpers NGUITools (AddChild, Destroy) and NGUIMath (OverlayPosition).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of prefab under parent at local zero, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    /// <summary>Destroys obj; for a Transform, its GameObject.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        Transform t = obj as Transform;
        Object.Destroy(t != null ? t.gameObject : obj);
    }
}

public static class NGUIMath
{
    /// <summary>Puts trans at target's world position.</summary>
    public static void OverlayPosition(Transform trans, Transform target)
    {
        trans.position = target.position;
    }
}
