// Stand-in for NGUI's tweens (UITweener, TweenScale, TweenPosition, TweenRotation, TweenAlpha): linear, advanced in Update by Time.deltaTime.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;

    float factor;
    int direction = 1;

    protected void Update()
    {
        float dt = Time.deltaTime;
        // Scaled time drives the tween, so Time.timeScale slows or stops it. NGUI's UITweener
        // ignores the time scale by default.
        factor += direction * (duration > 0f ? dt / duration : 1f);
        bool done = false;
        if (style == Style.Once)
        {
            done = factor >= 1f || factor <= 0f;
        }
        else if (factor > 1f || factor < 0f)
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        factor = Mathf.Clamp01(factor);
        OnUpdate(factor);
        if (done) enabled = false;
    }

    /// <summary>Rewinds to the start of the current direction and applies that value.</summary>
    public void ResetToBeginning()
    {
        factor = direction < 0 ? 1f : 0f;
        OnUpdate(factor);
    }

    /// <summary>Applies the value at factor (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }
}
