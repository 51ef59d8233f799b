using UnityEngine;

/// <summary>
/// The views are laid out for a 9:16 portrait screen. On a narrower screen the orthographic size
/// is scaled up so the full width of the board stays visible.
/// </summary>
public static class AspectRatioFixer
{
    private const float DESIGN_ASPECT = 9f / 16f;

    /// <summary>
    /// 1 on the design aspect or wider; for example a 9:18 screen gives 1.125.
    /// </summary>
    public static float GetScaleFactor()
    {
        float aspect = (float)Screen.width / Screen.height;

        return aspect < DESIGN_ASPECT ? DESIGN_ASPECT / aspect : 1f;
    }
}
