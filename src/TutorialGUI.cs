/*
 * Shows the in-game tutorial cues: it fades cursor panels in and out, slides a tap hand into
 * place, restarts the cursor tweens and pops a thumbs-up that fades away after a second.
 * ToggleCursor is the shared show and hide step that the tap and thumbs-up methods route through.
 * Activating the tap hand first enables this object if it is inactive.
 */
using UnityEngine;

public class TutorialGUI : MonoBehaviour
{
	[Header("Ingame")]
	public UIPanel ingameTutorialTap;
	public UIPanel ingameTutorialSwipe;
	public UIPanel ingameTutorialSwipeDown;
	public UIPanel ingameTutorialSwipeLeft;
	public UIPanel ingameTutorialThumbUp;

	public TweenPosition cursorPositionTween;
	public TweenScale cursorScaleTween;
	public TweenScale cursorPulseScaleTween;
	public TweenAlpha cursorPulseAlphaTween;

	public TweenScale thumbUpScaleTween;

	public void Enable()
	{
		this.gameObject.SetActive(true);
	}

	public void Disable()
	{
		this.gameObject.SetActive(false);
	}

	/// ///////////////////////////////////////
	/// INGAME
	/// ///////////////////////////////////////

	public void ActivateTutorialHandTap(Vector3 spawnPosition, float delay = 0f)
	{
		if(this.gameObject.activeSelf == false)
		{
			Enable();
		}
		
		ToggleCursor(ingameTutorialTap, true);
		// The hand starts far below and to the right, so the 0.7 s tween slides it up to
		// spawnPosition.
		ingameTutorialTap.gameObject.transform.localPosition = new Vector3(500, -1000, 0);

		LeanTween.moveLocal(ingameTutorialTap.gameObject, spawnPosition, 0.7f).setEase(LeanTweenType.easeInOutQuad);
	}

	public void DeactivateTutorialHandTap()
	{
		ToggleCursor(ingameTutorialTap, false);
	}

	public void AnimateCursorWithoutBeats()
	{
		// ResetToBeginning before enabling restarts each tween from its start value, even if it
		// already ran.
		cursorPositionTween.ResetToBeginning();
		cursorPositionTween.enabled = true;

		cursorScaleTween.ResetToBeginning();
		cursorScaleTween.enabled = true;

		cursorPulseScaleTween.ResetToBeginning();
		cursorPulseScaleTween.enabled = true;

		cursorPulseAlphaTween.ResetToBeginning();
		cursorPulseAlphaTween.enabled = true;
	}

	public void ToggleCursor(UIPanel cursorPanel, bool setActive)
	{
		if(setActive == true)
		{
			cursorPanel.gameObject.SetActive(true);
			// Alpha is zeroed first so the 0.2 s value tween fades the panel from transparent to
			// opaque.
			cursorPanel.alpha = 0;
			LeanTween.value(0, 1, 0.2f).setOnUpdate((float value) =>
			{
				cursorPanel.alpha = value;
			});
		}
		else
		{
			// Hiding is immediate, with no fade.
			cursorPanel.alpha = 0;
			cursorPanel.gameObject.SetActive(false);
		}
	}

	public void PopThumbUp()
	{
		ToggleCursor(ingameTutorialThumbUp, true);

		thumbUpScaleTween.enabled = true;

		// After one second, the alpha fades from 1 to 0 over 0.1 s while the thumb shrinks to zero
		// scale over 0.2 s; once the fade completes, the panel is hidden.
		LeanTween.delayedCall(1, () =>
		{	
			LeanTween.value(1, 0, 0.1f).setOnStart(()=>
			{
				LeanTween.scale(thumbUpScaleTween.gameObject, Vector3.zero, 0.2f);

			}).setEase(LeanTweenType.easeInQuad).setOnUpdate((float value) =>
			{
				ingameTutorialThumbUp.alpha = value;

			}).setOnComplete(()=>
			{
				ToggleCursor(ingameTutorialThumbUp, false);
			});
		});
	}
}
