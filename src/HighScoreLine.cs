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
    public ParticleSystem fireParticles;

    private GameObject shownVisual;

    public bool HasAlreadyFired { get; private set; }

    public void Show(LineType type)
    {
        highScoreVisual.SetActive(type == LineType.HIGH_SCORE);
        lastRunVisual.SetActive(type == LineType.LAST_RUN);
        shownVisual = type == LineType.HIGH_SCORE ? highScoreVisual : lastRunVisual;
        HasAlreadyFired = false;
    }

    public void Fire()
    {
        HasAlreadyFired = true;
        fireParticles.Play();
        LeanTween.scale(shownVisual, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEase(LeanTweenType.punch);
    }
}
