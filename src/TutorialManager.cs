/*
 * Runs a tutorial level split into modules. On Start it places bombs at bombPositions and gives
 * the level's enemies, arrows, spikes and pole fixed starting setups. currentTutorialIndex is the
 * state the methods share: NextTutorial logs analytics for it, re-enables the finished module's
 * start collider, advances it and moves the camera, while PlayerRespawn uses it to pick the start
 * point. A respawn waits one second, restores the character, then rebuilds every bomb.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own GameObject.
    /// </summary>
    public static TutorialManager instance = null;

    private GameObject characterHolder;

    /// <summary>
    /// Index into tutorialModules of the module the player is in; only NextTutorial changes it, one
    /// step at a time.
    /// </summary>
    private int currentTutorialIndex = 0;

    public EnemyMovement[] enemies;
    public DangerArrow[] arrowsDown, arrowsLeft;
    public DangerPole dangerPole;
    public DangerSpikes[] spikes;

    public List<Transform> bombPositions = new List<Transform>();
    private List<GameObject> bombsPlaced = new List<GameObject>();
    public List<TutorialModule> tutorialModules = new List<TutorialModule>();

    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a TutorialManager.
            Destroy(gameObject);  
    }

    // Use this for initialization
    void Start()
    {
        // GameManager and its active player must be ready before this Start runs; the holder is
        // cached for PlacePlayer.
        characterHolder = GameManager.Instance.ActivePlayer.characterHolder;
        SpawnBombs();

        SetupTutorialChunk();
    }

    /// <summary>
    /// Applies hard-coded setup values to the tutorial hazards; dangerPole must be assigned or the
    /// last call throws.
    /// </summary>
    void SetupTutorialChunk()
    {
        foreach (EnemyMovement enemy in enemies)
        {
            enemy.StartSetup(1, false);
        }

        foreach (DangerArrow arrow in arrowsDown)
        {
            arrow.SetDirection(DangerDirection.down);
        }

        foreach (DangerArrow arrow in arrowsLeft)
        {
            arrow.SetDirection(DangerDirection.left);
        }

        foreach (DangerSpikes spike in spikes)
        {
            spike.SetStartingMove(1);
        }

        dangerPole.StartSetup(DangerDirection.down, 0);
    }

    /// <summary>
    /// Called when a module is finished. Example: at index 2 it logs step 01, enables module 2's
    /// start collider, sets the index to 3 and focuses the camera on module 3's point z. Indexes 0,
    /// 1 and above 8 log nothing. The list needs an entry at the new index or the camera line
    /// throws.
    /// </summary>
    public void NextTutorial()
    {
        switch (currentTutorialIndex)
        {
            case 2: DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_01_MOVEMENT_CONTROLS); break;
            case 3: DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_02_BOMB); break;
            case 4: DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_03_PUNCHERS); break;
            case 5: DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_04_SPIKES); break;
            case 6: DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_05_PURPLE); break;
            case 7: DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_06_BLUE); break;
            case 8: DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_07_RED); break;
        }

        // Switch Box Colliders
        tutorialModules[currentTutorialIndex].startPosition.GetComponent<BoxCollider>().enabled = true;

        // Must come after the collider switch and before the camera move, which targets the next
        // module.
        currentTutorialIndex += 1;

        // Camera to next position
        GameManager.Instance.ActiveCamera.TutorialFocusNext(tutorialModules[currentTutorialIndex].tutorialFocusPoint.position.z);
    }

    public void PlayerRespawn()
    {
        // LeanTween runs the restore after one second; each call schedules its own restore.
        LeanTween.delayedCall(1.0f, () => 
        {
            PlacePlayer();
            // need for sanity
            SpawnBombs();
        });
    }

    /// <summary>
    /// Destroys the bombs from earlier calls first, so repeated respawns do not stack bombs, then
    /// places one fresh bomb for each entry in bombPositions.
    /// </summary>
    public void SpawnBombs()
    {
        GameObject placedBomb = null;

        foreach (GameObject bomb in bombsPlaced)
        {
            Destroy(bomb);
        }
        bombsPlaced.Clear();

        foreach (Transform bombPos in bombPositions)
        {
            placedBomb = Instantiate(GameManager.Instance.prefabConfig.bomb, bombPos.position, Quaternion.identity);
            bombsPlaced.Add(placedBomb);
            DangerBomb bomb = placedBomb.GetComponent<DangerBomb>();
            // Keeps the prefab's scale, collapses the model to zero, then tweens it back to that
            // scale over 0.8 s with an elastic ease.
            Vector3 sizeStorage = bomb.bombModel.transform.localScale;
            bomb.bombModel.transform.localScale = Vector3.zero;
            LeanTween.scale(bomb.bombModel, sizeStorage, 0.8f).setEase(LeanTweenType.easeOutElastic);
        }
    }

    void PlacePlayer()
    {
        // A Rigidbody on the holder is taken as the sign the character needs restoring: it is
        // reactivated, the Rigidbody removed, its local pose reset and its scale set to zero,
        // input unfrozen and the collider switched back on.
        if (characterHolder.GetComponent<Rigidbody>() != null)
        {
            characterHolder.SetActive(true);

            Destroy(characterHolder.GetComponent<Rigidbody>());
            characterHolder.transform.localPosition = Vector3.zero;
            characterHolder.transform.localEulerAngles = Vector3.zero;
            GameManager.Instance.ActivePlayer.characterHolder.transform.localScale = Vector3.zero;
            GameManager.Instance.MovementInputFrozen = false;
            GameManager.Instance.ActivePlayer.TogglePlayerCollider(true);
        }
        // Position and rotation both come from the module at currentTutorialIndex; the start
        // point's world angles are applied as the holder's local angles.
        GameManager.Instance.ActivePlayer.transform.position = tutorialModules[currentTutorialIndex].startPosition.position;
        characterHolder.transform.localEulerAngles = tutorialModules[currentTutorialIndex].startPosition.eulerAngles;

        // Grows the holder to full size; when the restore branch did not run, it scales from
        // whatever size it already has.
        LeanTween.scale(GameManager.Instance.ActivePlayer.characterHolder, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);

        // PlayerMovement removes this handler at each death, so each respawn puts back one.
        GameManager.OnBeat += GameManager.Instance.ActivePlayer.StandBobbing;

        // Sanity Reset of all GlowTiles
        GlowTileManager.instance.FailSafeResetAllGlowTiles();
    }
}
