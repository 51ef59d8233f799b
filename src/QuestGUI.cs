/*
 * Drives the quest overlay. ShowOverview, which is skipped during the tutorial, reports run-start
 * progress, fills three quest rows and the rank bars, and hooks GameManager.OnRunStart so the
 * overlay slides away one second after a run begins. A drawer of progress bars opens and closes
 * under its own animation lock, and HideOverview closes it if it is open. Two toasts announce a
 * finished quest and a rank increase; each slides in, stays four seconds and slides out.
 */
using UnityEngine;

public class QuestGUI : MonoBehaviour
{
	private const float HIDE_OVERLAY_DELAY = 1f;

	[Header("Overview")]
	public GameObject overviewObject;

	public UILabel questLevelHeadline;
	public UILabel questLevelHeadlineLeft;

	public UILabel questLabel1;
	public UILabel questLabel2;
	public UILabel questLabel3;
	public UILabel questLabelShadow1;
	public UILabel questLabelShadow2;
	public UILabel questLabelShadow3;

	public GameObject questStars1;
	public GameObject questStars2;
	public GameObject questStars3;

	public UISprite questBG1;
	public UISprite questBG2;
	public UISprite questBG3;

	[Header("Overview - Drawer")]
	public GameObject progressionPanel;
	public GameObject progressionArrow;
	public GameObject progressionDrawer;
	public GameObject progressionDrawerContent;
	/// <summary>
	/// progressDrawerIsAnimating blocks new toggles until the current 0.5 s slide completes.
	/// </summary>
	bool progressDrawerIsOpen;
	bool progressDrawerIsAnimating;

	public QuestProgressBar[] progressBars;

	public BoxCollider colliderDrawer;

	[Header("Unlock Quest Toast")]
	public GameObject toastObject;
	public UILabel toastLabel;
	public UILabel toastLabelShadow;

	[Header("Rank Up Toast")]
	public GameObject rankUpToastObject;
	public UILabel rankUpToastLabel;
	public UILabel rankUpToastLabelShadow;
	public UILabel rankUpToastBallLabelA;
	public UILabel rankUpToastBallLabelB;

	void Awake()
	{
		// Drawer content is active only while the drawer is open.
		progressionDrawerContent.SetActive(false);
	}

	#region Overview methods

	public void ShowOverview()
	{
		if(TutorialProgress.TutorialInProgress)
			return;

		overviewObject.transform.localPosition = Vector3.zero;
		// Run-start progress is reported before the quest states are read for the rows.
		ReportOnStartQuests();

		QuestInfo currentQuestInfo = QuestManager.Instance.ActiveQuests;

		questLevelHeadline.text = GameMemory.Instance.QuestLevel.ToString();
		questLevelHeadlineLeft.text = GameMemory.Instance.QuestLevel.ToString();
		SetQuestProgress(GameMemory.Instance.QuestLevel);

		// Quest A
		SetupQuest(questLabel1, questLabelShadow1, questBG1, questStars1, GameManager.Instance.questConfig.GetQuestName(currentQuestInfo.questTypeA, currentQuestInfo.amountA), GameMemory.Instance.QuestStateA);
		// Quest B
		SetupQuest(questLabel2, questLabelShadow2, questBG2, questStars2, GameManager.Instance.questConfig.GetQuestName(currentQuestInfo.questTypeB, currentQuestInfo.amountB), GameMemory.Instance.QuestStateB);
		// Quest C
		SetupQuest(questLabel3, questLabelShadow3, questBG3, questStars3, GameManager.Instance.questConfig.GetQuestName(currentQuestInfo.questTypeC, currentQuestInfo.amountC), GameMemory.Instance.QuestStateC);

		overviewObject.SetActive(true);

		// Plain assignment replaces any earlier OnRunStart handler instead of adding to it.
		GameManager.Instance.OnRunStart = () => {
			LeanTween.delayedCall(HIDE_OVERLAY_DELAY, () => {
				HideOverview();
			});
		};
	}

	/// <summary>
	/// Each bar covers ten ranks. Bar i is full at level (i + 1) * 10, partly filled for levels
	/// above i * 10 and empty otherwise; the last argument is level &gt;= i * 10. At level 13, bar
	/// 0 is full, bar 1 has progress 0.3 and bar 2 is 0 with the flag false.
	/// </summary>
	void SetQuestProgress(int currentLevel)
	{
		for (int i = 0; i < progressBars.Length; i++)
		{
			float progress;
			if(currentLevel >= ((1 + i) * 10))
			{
				progress = 1f;
			}
			else if((currentLevel - i*10) > 0)
			{
				progress = (currentLevel - i*10) * 0.1f;
			}
			else
			{
				progress = 0f;
			}

			progressBars[i].Setup((progress * 10f).ToString() + "/10", ((1 + i)*10).ToString(), progress, currentLevel >= (i*10));
		}
	}

	void ReportOnStartQuests()
	{
		QuestManager.Instance.ReportSpecificVisitWorld(GameManager.Instance.worldInfo.CurrentCharacter.id);
		QuestManager.Instance.ReportProgress(QuestType.OWN_CHARACTERS, GameManager.Instance.characterCollection.NumberOfOwnedCharacters());
	}

	public void HideOverview()
	{
		// The drawer collider is off while the overlay slides up and is restored when the slide
		// ends.
		colliderDrawer.enabled = false;
		LeanTween.moveLocalY(overviewObject, 250f, 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
			overviewObject.SetActive(false);
			colliderDrawer.enabled = true;
		});

		GuiManager.Instance.LowerDiscoBall();

		if(progressDrawerIsOpen)
		{
			ToggleProgressDrawer();
		}
	}

	void SetupQuest(UILabel questLabel, UILabel questLabelShadow, UISprite BG, GameObject stars, string text, bool unlocked)
	{
		// Encoding lets the NGUI color tag added when unlocked is true take effect; the shadow
		// keeps the plain text.
		questLabel.supportEncoding = true;
		questLabel.text = text;
		questLabelShadow.text = text;

		if(unlocked)
		{
			questLabel.text = "[FFC300]" + text;
		}

		questLabel.color = new Color32(255, 255, 255, 255);

		// The background tint and stars follow the same flag.
		BG.color = unlocked ? new Color32(56, 190, 255, 255) : new Color32(32, 153, 255, 255);
		stars.SetActive(unlocked);
	}
	#endregion

	#region Progression methods

	public void ToggleProgressDrawer()
	{
		if(progressDrawerIsAnimating)
			return;

		progressDrawerIsAnimating = true;

		// Content is activated before opening and deactivated only after closing finishes, so it
		// is visible throughout the slide; the arrow turns in the last 0.15 s.
		if(!progressDrawerIsOpen)
		{
			progressionDrawerContent.SetActive(true);
			LeanTween.moveLocalY(progressionDrawer, -202f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
				progressDrawerIsAnimating = false;
			});

			LeanTween.rotateLocal(progressionArrow, new Vector3(0f, 0f, -270f), 0.15f).setDelay(0.35f);
		}
		else
		{
			LeanTween.moveLocalY(progressionDrawer, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
				progressDrawerIsAnimating = false;
				progressionDrawerContent.SetActive(false);
			});

			LeanTween.rotateLocal(progressionArrow, new Vector3(0f, 0f, -90f), 0.15f).setDelay(0.35f);
		}

		// Flips at once, so during the slide it already holds the target state.
		progressDrawerIsOpen = !progressDrawerIsOpen;
	}
	#endregion

	#region Toasts

	public void PopQuestCompleted(QuestType type, int amount)
	{
		// The toast starts 40 below, rises in 0.25 s, waits 4 s and drops back before it is
		// deactivated.
		toastObject.transform.localPosition = new Vector3(0f, -40f, 0f);

		string text = GameManager.Instance.questConfig.GetQuestName(type, amount);

		// "[-]" closes the NGUI color tag so only the quest name is tinted.
		toastLabel.text = "[FFC300]" + text + "[-]";
		toastLabelShadow.text = text;

		toastLabel.color = new Color32(255, 255, 255, 255);

		toastObject.SetActive(true);

		LeanTween.moveLocalY(toastObject, 0f, 0.25f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
			LeanTween.moveLocalY(toastObject, -40f, 0.25f).setDelay(4f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
				toastObject.SetActive(false);
			});
		});
	}

	public void PopRankUp(int questLevel)
	{
		rankUpToastObject.transform.localPosition = new Vector3(0f, -120f, 0f);

		string text = "RANK UP!";

		rankUpToastLabel.text = text;
		rankUpToastLabelShadow.text = text;

		// Both ball labels show the next rank, questLevel + 1.
		rankUpToastBallLabelA.text = (questLevel + 1).ToString();
		rankUpToastBallLabelB.text = (questLevel + 1).ToString();

		rankUpToastObject.SetActive(true);

		// The toast is activated at -120 at once but rises only after 4.5 s, then drops to -80
		// rather than -120 before it is deactivated.
		LeanTween.delayedCall(4.5f, () => {
			LeanTween.moveLocalY(rankUpToastObject, 0f, 0.25f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
				LeanTween.moveLocalY(rankUpToastObject, -80f, 0.3f).setDelay(4f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
					rankUpToastObject.SetActive(false);
				});
			});
		});
	}
	#endregion
}
