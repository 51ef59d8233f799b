/*
 * Fills in the reached-lane text from the current score label and reveals it with the heading
 * after a delay; disabling the object hides both again.
 */
using UnityEngine;

public class GameOverWellDone : MonoBehaviour
{
	public UILabel wellDone;
	public UILabel wellDoneShadow;
	public UILabel youReachedLabel;
	public UILabel youReachedLabelShadow;

	public void SetLabel(int delay)
	{
	    youReachedLabel.text = "You reached lane: " + GuiManager.Instance.currentScoreLabel.text;
		youReachedLabelShadow.text = "You reached lane: " + GuiManager.Instance.currentScoreLabel.text;

		// The delay grows by 0.1 s per step, e.g. delay 3 reveals at 3 * 0.1 + 0.8 = 1.1 s.
		LeanTween.delayedCall(delay*0.1f + 0.8f, () => {
			wellDone.gameObject.SetActive(true);
			youReachedLabel.gameObject.SetActive(true);	
		});
	}

	void OnDisable()
	{
		wellDone.gameObject.SetActive(false);
		youReachedLabel.gameObject.SetActive(false);
	}
}
