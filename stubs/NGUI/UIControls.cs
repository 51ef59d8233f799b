// Stand-in for NGUI's controls (UIToggle, UIButton, UIGrid, UICenterOnChild): plain stores and layout.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    [SerializeField] bool mValue;

    /// <summary>Called after value changes.</summary>
    public List<Action> onChange = new List<Action>();

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            foreach (Action handler in onChange.ToArray()) handler();
        }
    }
}

public class UIButton : MonoBehaviour
{
    [SerializeField] Color mDefaultColor = Color.white;
    public Color pressed = Color.white;

    public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    /// <summary>The child at this sibling index, or null when out of range.</summary>
    public Transform GetChild(int index)
    {
        return (index >= 0 && index < transform.childCount) ? transform.GetChild(index) : null;
    }

    public int GetIndex(Transform trans)
    {
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i) == trans) return i;
        return -1;
    }

    /// <summary>Lays the children out in a row in sibling order, one cell apart.</summary>
    public void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = new Vector3(i * cellWidth, 0f, 0f);
        }
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;

    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    /// <summary>Makes target the centred child and reports it; a null target changes nothing.</summary>
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}
