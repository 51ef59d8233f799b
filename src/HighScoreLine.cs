using UnityEngine;

/// <summary>
/// A marker across the board at the row of the high score or of the last run. It fires once, when
/// the player first passes it.
/// </summary>
public class HighScoreLine : MonoBehaviour
{
    public enum LineType { HIGH_SCORE, LAST_RUN }

    public GameObject highScoreVisual;
    public GameObject lastRunVisual;

    public bool HasAlreadyFired { get; private set; }

    public void Show(LineType type)
    {
        highScoreVisual.SetActive(type == LineType.HIGH_SCORE);
        lastRunVisual.SetActive(type == LineType.LAST_RUN);
        HasAlreadyFired = false;
    }

    public void Fire()
    {
        HasAlreadyFired = true;
    }
}
