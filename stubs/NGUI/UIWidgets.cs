// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UIPanel): stores of what the game sets.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] bool mEncoding = true;

    /// <summary>
    /// Setting text never changes width or height here. In NGUI, a label whose overflow setting
    /// resizes it to fit changes size with its text.
    /// </summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
}

public class UISprite : UIWidget { }

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
