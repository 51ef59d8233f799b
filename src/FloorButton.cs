using UnityEngine;

/// <summary>
/// A pad on the house floor that the player walks onto. The button object carries the
/// MeshRenderer whose colour shows whether it can be used.
/// </summary>
public class FloorButton : MonoBehaviour
{
    public GameObject button;

    /// <summary>
    /// Set by TVScreen in its Awake. The TV pad's state follows the video availability, so Start
    /// leaves it alone.
    /// </summary>
    public bool IsTvButton { get; set; }

    private void Start()
    {
        if (!IsTvButton)
        {
            ToggleButtonInteract(true);
        }
    }

    public void ToggleButtonInteract(bool interactable)
    {
        button.GetComponent<MeshRenderer>().material.color = interactable
            ? (Color)GameManager.Instance.colorConfig.floorButtonDefault
            : new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
