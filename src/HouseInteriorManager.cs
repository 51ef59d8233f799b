/*
 * Configures the house interior's floor buttons, hints and trigger zones from tutorial progress,
 * and shows the current quest level on two labels. Start runs the tutorial setup only while a
 * tutorial is in progress, then refreshes decoration and subscribes to two static GuiManager
 * events, which OnDisable removes again. TutorialUpdateFloorButtons chooses one of three stages:
 * before the tutorial module is completed only the play path is shown and pulsed; before the
 * closet is visited only the closet path is shown and pulsed; once it is visited the closet pulse
 * is undone and the play path returns. The closet-visited event reruns the method, which is how
 * the second stage hands over to the third.
 */
using Facebook.Unity;
using UnityEngine;

public class HouseInteriorManager : MonoBehaviour {

    public FloorButton buttonPlay;
    public FloorButton buttonTV;
    public FloorButton buttonCloset;
    public GameObject hintPlay;
    public GameObject hintTV;
    public GameObject hintCloset;
    public GameObject triggerPlay;
    public GameObject triggerTV;
    public GameObject triggerCloset;
    public HouseFengSuey fengSuey;
    public TVScreen tvScript;

    public GameObject tutorialFloorTempTrigger;
    public GameObject breadCrumpTrailA;
    public GameObject breadCrumpTrailB;

    public GameObject freeGiftTrigger;

    /// <summary>
    /// Closet button scale before its pulse starts; it stays Vector3.zero until the closet stage
    /// runs, and the visited stage relies on that.
    /// </summary>
    private Vector3 buttonStartScale;
    /// <summary>
    /// Ids of the three closet loops, kept so the visited stage can cancel exactly these tweens and
    /// no others.
    /// </summary>
    private int buttonClosetScaleTweenID;
    private int buttonClosetColorTweenID;
    private int buttonClosetHintTweenID;

    /// <summary>
    /// Flipped on each completion callback of the play hint's loop, so the cursor animation is
    /// queued only every other time: true fires and sets false, the next call sets true again.
    /// </summary>
    private bool animateNextTime = true;

    [Header("Quest Info")]
    public SimpleRotate questRotate;

    public TextMesh questLabel;
    public TextMesh questLabelShadow;

    private void Start() {
        // Outside a tutorial the buttons keep the state they have in the scene.
        if (TutorialProgress.TutorialInProgress) {
            TutorialUpdateFloorButtons();
        }

        fengSuey.RefreshHouseDecoration();
        SetQuestInfo();

        // These events are static, so without the matching removal in OnDisable they would keep
        // calling this object after it is gone.
        GuiManager.refreshHouseDecoration += fengSuey.RefreshHouseDecoration;
        GuiManager.houseTutorialClosetVisited += TutorialUpdateFloorButtons;
    }

    private void OnDisable() {
        GuiManager.refreshHouseDecoration -= fengSuey.RefreshHouseDecoration;
        GuiManager.houseTutorialClosetVisited -= TutorialUpdateFloorButtons;
    }

    private void TutorialUpdateFloorButtons() {
        if (!TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED)) {

            hintCloset.SetActive(false);
            buttonCloset.gameObject.SetActive(false);
            triggerCloset.SetActive(false);
            hintTV.SetActive(false);
            buttonTV.gameObject.SetActive(false);
            triggerTV.SetActive(false);

            breadCrumpTrailA.SetActive(true);
            // Pulses X and Z to 0.75 while keeping Y, with a 0.3 s ping-pong that loops without
            // end.
            LeanTween.scale(buttonPlay.button, new Vector3(0.75f, buttonPlay.button.transform.localScale.y, 0.75f), 0.3f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
            LeanTween.color(buttonPlay.button, GameManager.Instance.colorConfig.floorButtonHighlight, 0.3f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
            // The hint's own position tween is switched off so it does not fight the LeanTween Z
            // motion below.
            hintPlay.GetComponent<TweenPosition>().enabled = false;
            // setOnCompleteOnRepeat makes the completion run on every loop instead of once, which
            // drives the animateNextTime alternation.
            LeanTween.moveLocalZ(hintPlay, -3.03f, 0.3f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().setOnCompleteOnRepeat(true).setOnComplete(() =>
            {
                if (animateNextTime) {
                    LeanTween.delayedCall(0.44f, () =>
                    {
                        GuiManager.Instance.tutorialGUI.AnimateCursorWithoutBeats();
                    });
                    animateNextTime = false;
                }
                else {
                    animateNextTime = true;
                }
            });

            GuiManager.Instance.tutorialGUI.ActivateTutorialHandTap(new Vector3(76, -105, 0));

            // Moves the active player one unit along local Z and keeps X and Y as they are.
            GameManager.Instance.ActivePlayer.gameObject.transform.localPosition = new Vector3(GameManager.Instance.ActivePlayer.transform.localPosition.x, GameManager.Instance.ActivePlayer.transform.localPosition.y, GameManager.Instance.ActivePlayer.transform.localPosition.z + 1f);

            GameManager.Instance.ActivePlayer.DisableSwipeMovement = true;
        }
        else if (!TutorialProgress.IsEventCompleted(TutorialState.CLOSET_VISITED)) {
            breadCrumpTrailB.SetActive(true);

            hintPlay.SetActive(false);
            buttonPlay.gameObject.SetActive(false);
            triggerPlay.SetActive(false);

            hintTV.SetActive(false);
            buttonTV.gameObject.SetActive(false);
            triggerTV.SetActive(false);

            // Extra floor trigger used only during the closet stage.
            tutorialFloorTempTrigger.SetActive(true);

            // Read before the pulse starts, so the visited stage can restore the real scale.
            buttonStartScale = buttonCloset.button.transform.localScale;
            buttonClosetScaleTweenID = LeanTween.scale(buttonCloset.button, new Vector3(0.75f, buttonCloset.button.transform.localScale.y, 0.75f), 0.3f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().id;
            buttonClosetColorTweenID = LeanTween.color(buttonCloset.button, GameManager.Instance.colorConfig.floorButtonHighlight, 0.3f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().id;
            hintCloset.GetComponent<TweenPosition>().enabled = false;
            buttonClosetHintTweenID = LeanTween.moveLocalY(hintCloset, 4.07f, 0.3f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().id;
        }
        else if (TutorialProgress.IsEventCompleted(TutorialState.CLOSET_VISITED)) {
            breadCrumpTrailB.SetActive(false);

            // Only when the closet stage ran in this scene and stored its scale and tweens.
            if (buttonStartScale != Vector3.zero) {
                LeanTween.cancel(buttonClosetScaleTweenID);
                LeanTween.cancel(buttonClosetColorTweenID);
                LeanTween.cancel(buttonClosetHintTweenID);
                buttonCloset.button.transform.localScale = buttonStartScale;
            }
            // Sits outside the check above, so the default colour is applied even when the closet
            // stage did not run in this scene.
            buttonCloset.button.GetComponent<MeshRenderer>().material.color = GameManager.Instance.colorConfig.floorButtonDefault;
            // Gives the closet hint back its own position tween, which the closet stage switched
            // off.
            hintCloset.GetComponent<TweenPosition>().enabled = true;

            hintPlay.SetActive(true);
            buttonPlay.gameObject.SetActive(true);
            triggerPlay.SetActive(true);

            FyberManager.Instance.FetchAdIfInventoryEmpty();
        }
    }

    private void SetQuestInfo() {
        questLabel.text = GameMemory.Instance.QuestLevel.ToString();
        questLabelShadow.text = GameMemory.Instance.QuestLevel.ToString();
    }
}
