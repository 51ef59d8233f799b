/*
 * Shows a loading overlay with a rocking model and animated dots. Enable activates the object,
 * starts the rotation, places the dots beside the loading label and starts the dots coroutine.
 * Disable slides the overlay up, fades it out and then deactivates it, which ends the coroutine.
 */
using UnityEngine;
using System.Collections;

public class SoundRecommended : MonoBehaviour 
{
	public GameObject startTipModel;
	public GameObject startTipMoveParent;
	public UIPanel backgroundPanel;
	public UILabel dotsText;
	public UILabel dotsTextShadow;
	public UILabel loadingText;
	string loadingTextString;

	public void Enable()
	{
		gameObject.SetActive(true);
		// Rotates -10 degrees about local y over 4 seconds, looping back and forth.
		LeanTween.rotateAroundLocal(startTipModel, new Vector3(0,1,0), -10, 4).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
		
		PositionDots();

		StartCoroutine(LoadingDots(0.5f));
	}
	
	IEnumerator LoadingDots(float updateFreq)
	{
		// Cycles through empty, one, two and three dots, each held for updateFreq seconds, so at
		// 0.5 a full cycle takes 2 seconds.
		while (gameObject.activeSelf)
		{
			SetLoadingText(string.Empty);
			yield return new WaitForSeconds(updateFreq);
			SetLoadingText(".");
			yield return new WaitForSeconds(updateFreq);
			SetLoadingText("..");
			yield return new WaitForSeconds(updateFreq);
			SetLoadingText("...");
			yield return new WaitForSeconds(updateFreq);
		}
	}

	void PositionDots()
	{
		// Places the dots 65% of the label's half-width to the right of its x position. Half-width
		// uses integer division, so a width of 200 or 201 gives an offset of 65.
		dotsText.gameObject.transform.localPosition = new Vector3(loadingText.transform.localPosition.x + (loadingText.width / 2 * 0.65f), dotsText.gameObject.transform.localPosition.y, dotsText.gameObject.transform.localPosition.z);
		dotsTextShadow.gameObject.transform.localPosition = new Vector3(loadingText.transform.localPosition.x + (loadingText.width / 2 * 0.65f), dotsTextShadow.gameObject.transform.localPosition.y, dotsTextShadow.gameObject.transform.localPosition.z);
	}

	void SetLoadingText(string text)
	{
		dotsText.text = text;
		dotsTextShadow.text = text;
	}
	
	public void Disable()
	{
		// The move starts 0.5 s after the call and ends at 1.2 s. The fade runs from 0.85 s to
		// 1.15 s and then deactivates the object before the move ends.
		LeanTween.delayedCall(0.5f, () =>
		{
			LeanTween.moveLocalY(startTipMoveParent, 1000, 0.7f).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.value(1.0f, 0.0f, 0.3f).setEase(LeanTweenType.easeOutQuad).setDelay(0.35f).setOnUpdate( (float value) => { backgroundPanel.alpha = value;}).setOnComplete( () => { gameObject.SetActive(false);});
		});
	}
}
