/*
 * Sets up a quest progress bar. It fills the bar sprite to match the progress amount and writes
 * the bar and ball labels. It shows the start object only when the fill is exactly 1, and shows
 * the ball object otherwise.
 */
using UnityEngine;

public class QuestProgressBar : MonoBehaviour 
{
	public UISprite fillSprite;
	public UILabel label;
	public UILabel labelShadow;
	public UILabel labelBall;
	
	public GameObject startObject;
	public GameObject ballObject;

	const int BAR_WIDTH_START = 45;
	const int BAR_WIDTH_END = 655;

	
	public void Setup(string barText, string ballText, float fillAmount, bool showBarLabel)
	{
		startObject.SetActive(fillAmount == 1);
		ballObject.SetActive(fillAmount != 1);
		
		labelBall.text = ballText;
		label.text = barText;
		labelShadow.text = barText;
		
		fillSprite.width = GetBarWidth(fillAmount);

		label.gameObject.SetActive(showBarLabel);
		labelShadow.gameObject.SetActive(showBarLabel);
	}

	int GetBarWidth(float fill)
	{
		// Maps fill linearly onto 45..655 pixels and truncates. For example, 0.5 gives 610 * 0.5 +
		// 45 = 350. Fill outside 0..1 is not clamped.
		return (int)((BAR_WIDTH_END - BAR_WIDTH_START) * fill) + BAR_WIDTH_START;
	}
}
