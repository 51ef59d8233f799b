/*
 * A tutorial trigger volume. When an object tagged Player enters, it performs one tutorial action
 * chosen by its type field: showing or hiding a tap or swipe cursor, advancing the tutorial,
 * popping a thumbs-up, cheering, or ending the trials. When any collider leaves, it can deactivate
 * itself so it acts only once.
 */
using UnityEngine;
using I2.Loc;

public class TriggerBoxGUI : MonoBehaviour 
{
	/// <summary>
	/// Paired On and Off values show and hide a cursor.
	/// </summary>
	public enum TutorialTriggerType
	{
		EndTutorialTrials,
		GoToNextTutorial,
		TutorialSignTapOn,
		TutorialSignTapOff,
		TutorialSignSwipeOn,
		TutorialSignSwipeOff,
		TutorialSwipeDownOn,
		TutorialSwipeDownOff,
		TutorialSwipeLeftOn,
		TutorialSwipeLeftOff,
		TutorialThumpUp,
		TutorialDoneCheer
	}
	public TutorialTriggerType type;
	/// <summary>
	/// When true, the box deactivates as soon as any collider exits it.
	/// </summary>
	public bool disableOnUse;

	void OnTriggerEnter(Collider trigger)
	{
		// Only colliders tagged Player trigger an action; all others are ignored on enter.
		if (trigger.gameObject.tag == "Player")
		{
			switch (type)
			{
				case TutorialTriggerType.EndTutorialTrials:
					// Hides the tap cursor before completing the tutorial module, so it does not
					// stay visible afterwards.
					GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialTap, false);
					GameManager.Instance.CompleteTutorialModule();
					break;
				case TutorialTriggerType.GoToNextTutorial:
					TutorialManager.instance.NextTutorial();
					break;
				case TutorialTriggerType.TutorialSignTapOn:
					// Tap-on goes through ActivateTutorialHandTap with a zero position and 0.0
					// value, while the other On cases use ToggleCursor.
					GuiManager.Instance.tutorialGUI.ActivateTutorialHandTap(Vector3.zero, 0.0f);
					break;
				case TutorialTriggerType.TutorialSignTapOff:
					GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialTap, false);
					break;
				case TutorialTriggerType.TutorialSignSwipeOn:
					GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialSwipe, true);
					break;
				case TutorialTriggerType.TutorialSignSwipeOff:
					GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialSwipe, false);
					break;
				case TutorialTriggerType.TutorialSwipeDownOn:
					GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialSwipeDown, true);
					break;
				case TutorialTriggerType.TutorialSwipeDownOff:
					GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialSwipeDown, false);
					break;
				case TutorialTriggerType.TutorialSwipeLeftOn:
					GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialSwipeLeft, true);
					break;
				case TutorialTriggerType.TutorialSwipeLeftOff:
					GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialSwipeLeft, false);
					break;
				case TutorialTriggerType.TutorialThumpUp:
					GuiManager.Instance.tutorialGUI.PopThumbUp();
					break;
				case TutorialTriggerType.TutorialDoneCheer:
					// Advances the camera row and shows the localized "Well Done" side label.
					GameManager.Instance.ActiveCamera.AdvanceRow();
					GuiManager.Instance.sideLabel.Show(ScriptLocalization.Get("Tutorial/Well Done"),false);
					break;
			}
		}
	}
	
	void OnTriggerExit(Collider trigger)
	{
		// Exit is not filtered by tag, so any collider leaving a box with disableOnUse set
		// deactivates it.
		if (disableOnUse)
			gameObject.SetActive(false);
	}
}
