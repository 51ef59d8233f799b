/*
 * Handles the house's walk-in zones, where the type field chooses what happens when the player
 * enters: start the game, show a rewarded video from the TV, open character select in the closet,
 * or collect a free gift. The closet type listens to GuiManager's exit-closet event only while
 * enabled, and plays the door and character animations when it fires. The free gift type spawns
 * its gift on enable when the gift controller reports ready and no tutorial is running.
 */
using Facebook.Unity;
using FyberPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerBox : MonoBehaviour
{

    public enum TriggerType { StartGame, WatchTV, SelectCharacter, FreeGift };
    public TriggerType type;

    /// <summary>
    /// Spawned gift instance: set on enable, cleared on pickup, and checked on enable so that
    /// re-enabling with a gift already present spawns no second one.
    /// </summary>
    private GameObject spawnedObjectHolder;

    [Header("If SelectCharacter...")]
    public Animation closetDoorLeft;
    public Animation closetDoorRight;
    public Animation characterHolder;

    [Header("If TV...")]
    public TVScreen tvScript;

    void OnEnable()
    {
        if (type == TriggerType.SelectCharacter)
        {
            GuiManager.exitClosetCharacterAnimation += CharacterSelectFinish;
        }
        else if (type == TriggerType.FreeGift && FreeGiftController.instance.CheckIfReady() &&
            !TutorialProgress.TutorialInProgress && spawnedObjectHolder == null)
        {
            // Parented to this trigger, so the gift sits inside its zone.
            spawnedObjectHolder = Instantiate(GameManager.Instance.prefabConfig.houseFreeGift, transform);
        }
    }

    void OnDisable()
    {
        if (type == TriggerType.SelectCharacter)
        {
            GuiManager.exitClosetCharacterAnimation -= CharacterSelectFinish;
        }
    }

    private void OnTriggerEnter(Collider trigger)
    {
        if (trigger.gameObject.tag == "Player")
        {
            switch (type)
            {
                case TriggerType.StartGame:
                    // In the tutorial, before the module is completed entering only hides the tap
                    // cursor; after the closet is visited it logs the final step and ends the
                    // tutorial; in between nothing tutorial-specific happens.
                    if (TutorialProgress.TutorialInProgress)
                    {
                        if (!TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED))
                        {
                            GuiManager.Instance.tutorialGUI.ToggleCursor(GuiManager.Instance.tutorialGUI.ingameTutorialTap, false);
                        }
                        else if (TutorialProgress.IsEventCompleted(TutorialState.CLOSET_VISITED))
                        {
                            DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_14_TUTORIAL_COMPLETED);
                            TutorialProgress.TutorialInProgress = false;
                        }
                    }

                    // Loading waits for the GUI scale time plus 0.05 s, so the shrink transition
                    // started below can finish first.
                    LeanTween.delayedCall(GuiManager.Instance.scaleTime + 0.05f, () =>
                    {
                        GameManager.Instance.LoadGameScene();
                    });

                    GameManager.Instance.MovementInputFrozen = true;
                    GuiManager.Instance.SceneTransitionShrink();
                    SoundManager.Instance.PlayHouseMusic(false);
                    break;
                case TriggerType.WatchTV:
                    LeanTween.delayedCall(0.2f, () =>
                    {
                        ShowIncentivisedVideo();
                    });
                    break;
                case TriggerType.SelectCharacter:
                    // Input is frozen right away, while the panel opens only 0.2 s later.
                    GameManager.Instance.MovementInputFrozen = true;
                    LeanTween.delayedCall(0.2f, () =>
                    {
                        CharacterSelect();
                    });
                    break;
                case TriggerType.FreeGift:
                    // A null holder means no gift was spawned on enable or it was taken already, so
                    // entering does nothing.
                    if (spawnedObjectHolder != null)
                    {
                        // Taken at once, so a second entry during the shrink does nothing.
                        GameObject gift = spawnedObjectHolder;
                        spawnedObjectHolder = null;
                        // The shrink and the delayed destroy both take 0.2 s, so the gift vanishes
                        // just as the free gift panel opens.
                        LeanTween.scale(gift, Vector3.zero, 0.2f);
                        LeanTween.delayedCall(0.2f, () =>
                        {
                            Destroy(gift);
                            GuiManager.Instance.ShowFreeGiftHouse();
                        });
                    }
                    break;
            }
        }
    }

    private void OnTriggerExit(Collider trigger)
    {
        // Closes the doors when any collider leaves, with no tag check.
        if (type == TriggerType.SelectCharacter)
        {
            closetDoorLeft.Play("Closet_Door_Left_Close");
            closetDoorRight.Play("Closet_Door_Right_Close");
        }
    }

    private void LoadGameScene()
    {
        SceneManager.LoadScene((int)SceneIndex.Board, LoadSceneMode.Single);
    }

    public void ShowIncentivisedVideo()
    {
        FyberManager.Instance.ShowRewardedVideo(FyberManager.RewardedVideoPlacement.IN_HOUSE);
    }

    private void CharacterSelect()
    {
        // Stops every LeanTween on the character holder and sets its scale back to one before the
        // panel opens.
        LeanTween.cancel(characterHolder.gameObject);
        characterHolder.transform.localScale = Vector3.one;

        GuiManager.Instance.ShowCharacerSelectPanel(true);
        // A zero-delay Invoke runs the centering later, not within this call, after the panel has
        // been shown.
        Invoke("CharacterSelectCenterOn", 0);
    }

    /// <summary>
    /// Runs on the exit-closet event: opens both doors, plays the character leaving the closet, and
    /// plays the jump sound 0.3 s later.
    /// </summary>
    private void CharacterSelectFinish()
    {
        closetDoorLeft.Play("Closet_Door_Left_Open");
        closetDoorRight.Play("Closet_Door_Right_Open");
        characterHolder.Play("CharacterHolder_FromCloset");
        LeanTween.delayedCall(0.3f, () =>
        {
            SoundManager.Instance.PlaySoundOneShot(GameManager.Instance.worldInfo.s_playerJump);
        });
    }

    private void CharacterSelectCenterOn()
    {
        GuiManager.Instance.CenterOnCurrentCharacter(GameMemory.Instance.SelectedCharacterIndex);
        GuiManager.Instance.UpdateCharactersOwnedLabel();
    }
}
