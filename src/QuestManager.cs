/*
 * Tracks three active quests per rank and promotes the player when all three are done. Progress
 * counts live in memory, while completion flags, the rank (QuestLevel) and unlocks live in
 * GameMemory. Other managers call ReportProgress with a quest type and an amount. When a count
 * reaches its target, CompleteQuest sets the flag, shows a popup and saves. Completing the third
 * quest raises the rank and loads the next quest set, and every tenth rank unlocks a reward
 * character.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour {

    private const int QUEST_LEVEL_MAX = 50;

    public static QuestManager Instance = null;

    private QuestConfig questConfig;
    public QuestInfo ActiveQuests { get; private set; }

    /// <summary>
    /// One counter per quest slot, A, B and C, reset to zero by Setup.
    /// </summary>
    private int[] questProgress;

    /// <summary>
    /// Once set, all further progress is ignored until Setup runs again.
    /// </summary>
    private bool hasRankedUp;

    // INIT

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this) {
            Destroy(gameObject);
        }
    }

    void Start () {
        Setup();
    }

    public void Setup() {
        questConfig = GameManager.Instance.questConfig;
        hasRankedUp = false;
        questProgress = new int[3];
        SetQuestSet();
    }

    // QUEST DATA

    private void SetQuestSet() {
        ActiveQuests = questConfig.GetQuestInfo(GameMemory.Instance.QuestLevel);
    }

    /// <summary>
    /// Checked after a rank-up, when QuestLevel has already been incremented, so it compares the
    /// level just finished, as UnlockCharacterCheck did before the increment.
    /// </summary>
    public bool DoShowQuestRewardCharacter() {
        // For example, finishing rank 10 makes QuestLevel 11, and 11 - 1 == 10 returns true.
        if (hasRankedUp) {
            return GameMemory.Instance.QuestLevel - 1 == 10
                || GameMemory.Instance.QuestLevel - 1 == 20
                || GameMemory.Instance.QuestLevel - 1 == 30
                || GameMemory.Instance.QuestLevel - 1 == 40
                || GameMemory.Instance.QuestLevel - 1 == 50;
        }
        else return false;
    }

    // QUEST PROGRESS & COMPLETIONS

    public void ReportProgress(QuestType type, int modifier) {

        // Lazily initialises if progress arrives before Start has run.
        if (ActiveQuests == null) {
            Setup();
        }

        if (TutorialProgress.TutorialInProgress) {
            return;
        }

        if (hasRankedUp) {
            return;
        }

        // A type may match more than one slot, and each matching unfinished slot is then advanced
        // by the same amount.
        if (type == ActiveQuests.questTypeA || type == ActiveQuests.questTypeB || type == ActiveQuests.questTypeC) {

            if (type == ActiveQuests.questTypeA && !GameMemory.Instance.QuestStateA) {
                questProgress[0] += modifier;
                if (questProgress[0] >= ActiveQuests.amountA) {
                    GameMemory.Instance.QuestStateA = true;
                    CompleteQuest(ActiveQuests.questTypeA, ActiveQuests.amountA);
                }
            }

            if (type == ActiveQuests.questTypeB && !GameMemory.Instance.QuestStateB) {
                questProgress[1] += modifier;
                if (questProgress[1] >= ActiveQuests.amountB) {
                    GameMemory.Instance.QuestStateB = true;
                    CompleteQuest(ActiveQuests.questTypeB, ActiveQuests.amountB);
                }
            }

            if (type == ActiveQuests.questTypeC && !GameMemory.Instance.QuestStateC) {
                questProgress[2] += modifier;
                if (questProgress[2] >= ActiveQuests.amountC) {
                    GameMemory.Instance.QuestStateC = true;
                    CompleteQuest(ActiveQuests.questTypeC, ActiveQuests.amountC);
                }
            }
        }
    }

    private void CompleteQuest(QuestType type, int amount) {

        // Past rank 50 nothing is shown, promoted or saved, though the state flag is already set
        // by the caller.
        if (GameMemory.Instance.QuestLevel <= QUEST_LEVEL_MAX) {

            GuiManager.Instance.questGUI.PopQuestCompleted(type, amount);

            if (GameMemory.Instance.QuestStateA && GameMemory.Instance.QuestStateB && GameMemory.Instance.QuestStateC) {

                hasRankedUp = true;

                GuiManager.Instance.questGUI.PopRankUp(GameMemory.Instance.QuestLevel);

                // Runs before the increment, so the rank just completed decides the unlock, and
                // GetCharacterSheet gets that same rank.
                if (UnlockCharacterCheck()) {
                    GameMemory.Instance.UnlockAndSaveCharacter(GetCharacterSheet(GameMemory.Instance.QuestLevel).id);
                }

                GameMemory.Instance.QuestLevel++;
                GameMemory.Instance.QuestStateA = false;
                GameMemory.Instance.QuestStateB = false;
                GameMemory.Instance.QuestStateC = false;

                SetQuestSet();
            }

            // Saves after every single completion, not only on rank-up.
            GameMemory.Instance.SaveGame(saveToLocal: true, saveToCloud: true);
        }
    }

    /// <summary>
    /// The two switches are independent, so one world can count twice. For example, id 21 reports
    /// both VISIT_SOMEPLACE_WARM and VISIT_EGYPT, and id 4 reports VISIT_SOMEPLACE_GREEN and
    /// VISIT_FARM.
    /// </summary>
    public void ReportSpecificVisitWorld(int characterID) {

        switch (characterID) {
            case 24:
            case 28:
            case 29:
            case 36:
            case 37:
                ReportProgress(QuestType.VISIT_SOMEPLACE_COLD, 1);
                break;
            case 1:
            case 3:
            case 4:
            case 5:
            case 7:
            case 9:
            case 12:
            case 15:
            case 17:
            case 18:
            case 20:
            case 22:
            case 25:
            case 26:
            case 31:
            case 32:
            case 33:
                ReportProgress(QuestType.VISIT_SOMEPLACE_GREEN, 1);
                break;
            case 2:
            case 8:
            case 11:
            case 14:
            case 16:
            case 21:
            case 27:
            case 35:
                ReportProgress(QuestType.VISIT_SOMEPLACE_WARM, 1);
                break;
            default :
                break;
        }

        switch (characterID) {
            case 6:
                ReportProgress(QuestType.VISIT_CASINO, 1);
                break;
            case 34:
                ReportProgress(QuestType.VISIT_DIGITAL, 1);
                break;
            case 21:
                ReportProgress(QuestType.VISIT_EGYPT, 1);
                break;
            case 4:
                ReportProgress(QuestType.VISIT_FARM, 1);
                break;
            case 5:
                ReportProgress(QuestType.VISIT_FARM, 1);
                break;
            case 23:
                ReportProgress(QuestType.VISIT_MOON, 1);
                break;
            case 10:
                ReportProgress(QuestType.VISIT_UNDERWATER, 1);
                break;
            default:
                break;
        }
    }

    // HELPERS

    private bool UnlockCharacterCheck() {
        
        if (GameMemory.Instance.QuestLevel == 10) {
            return true;
        }
        else if (GameMemory.Instance.QuestLevel == 20) {
            return true;
        }
        else if (GameMemory.Instance.QuestLevel == 30) {
            return true;
        }
        else if (GameMemory.Instance.QuestLevel == 40) {
            return true;
        }
        else if (GameMemory.Instance.QuestLevel == 50) {
            return true;
        }

        else return false;
    }

    /// <summary>
    /// Maps a rank to the reward at or below it. For example, 10 to 19 give rewardChar10, 35 gives
    /// rewardChar30, and 50 or above gives rewardChar50. Ranks below 10 also get rewardChar10.
    /// </summary>
    public CharacterSheet GetCharacterSheet(int lvl) {

        if (lvl >= QUEST_LEVEL_MAX) {
            return questConfig.rewardChar50;
        }
        else if (lvl >= 40) {
            return questConfig.rewardChar40;
        }
        else if (lvl >= 30) {
            return questConfig.rewardChar30;
        }
        else if (lvl >= 20) {
            return questConfig.rewardChar20;
        }
        else return questConfig.rewardChar10;
    }

}
