using UnityEngine;

/// <summary>
/// The player: hops one tile per move on the board's grid (lanes on x from -2 to 2, rows one unit
/// apart toward -z), picks up coins and dies on dangers. The model sits under characterHolder, so
/// the holder can be bobbed, scaled and thrown around without moving the player off the grid.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    private const int LANE_LIMIT = 2;
    private const string TAG_WALL = "Wall";
    private const string TAG_DANGER = "Enemy";
    private const string TAG_COIN = "Coin";
    private const string DEATH_SOURCE_UFO = "UFO";
    private const float JUMP_HEIGHT = 0.5f;
    private const float JUMP_TIME = 0.12f;

    public GameObject characterHolder;

    public float minTimeBetweenJump = 0.15f;

    public string DeathSource { get; set; }
    public string DeathSourceModule { get; set; }

    /// <summary>
    /// Leaves only the forward move (a tap on the device); sideways and back are swipes.
    /// </summary>
    public bool DisableSwipeMovement { get; set; }

    private float lastJumpTime = -1000f;

    void Awake()
    {
        GameManager.Instance.ActivePlayer = this;
    }

    void OnEnable()
    {
        GameManager.OnBeat += StandBobbing;
    }

    void OnDisable()
    {
        GameManager.OnBeat -= StandBobbing;
    }

    /// <summary>
    /// The arrow keys: up is forward (toward -z), down is back, left and right change lane.
    /// </summary>
    void Update()
    {
        if (GameManager.Instance.MovementInputFrozen)
            return;

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            MovePlayer(0, -1, false);
        }
        else if (!DisableSwipeMovement)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
                MovePlayer(-1, 0, false);
            else if (Input.GetKeyDown(KeyCode.RightArrow))
                MovePlayer(1, 0, false);
            else if (Input.GetKeyDown(KeyCode.DownArrow))
                MovePlayer(0, 1, false);
        }
    }

    /// <summary>
    /// Moves one tile by (x, z) in world units, unless a wall or the board's edge is in the way.
    /// A forced move is a push by the board (an arrow tile), not the player's own step.
    /// </summary>
    public void MovePlayer(int x, int z, bool forced)
    {
        if (!forced && (GameManager.Instance.MovementInputFrozen || Time.time - lastJumpTime < minTimeBetweenJump))
            return;

        Vector3 direction = new Vector3(x, 0, z);
        Vector3 target = transform.position + direction;

        if (Mathf.Abs(target.x) > LANE_LIMIT)
            return;

        // The ray runs half a unit above the tiles, through whatever stands on the next tile.
        RaycastHit hit;
        if (Physics.Raycast(transform.position + Vector3.up * 0.5f, direction, out hit, 1f) && hit.transform.tag == TAG_WALL)
            return;

        lastJumpTime = Time.time;
        transform.position = target;
        Hop();

        SoundManager.Instance.PlaySoundOneShot(GameManager.Instance.worldInfo.s_playerJump);

        // Rows only count on the board during a run.
        if (GameManager.Instance.GameIsRunning && z != 0)
        {
            if (z < 0)
            {
                GameManager.Instance.ActiveCamera.AdvanceRow();
            }
            else if (!forced)
            {
                QuestManager.Instance.ReportProgress(QuestType.MOVE_BACKWARDS, 1);
            }

            GameManager.Instance.boardManager.ChunkSpawnCountDown(-z);
            GameManager.Instance.scoreManager.CheckScore(Mathf.RoundToInt(target.z));
        }
    }

    /// <summary>
    /// The model jumps up and lands again; the player itself is already on the new tile.
    /// </summary>
    private void Hop()
    {
        LeanTween.moveLocalY(characterHolder, JUMP_HEIGHT, JUMP_TIME / 2).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            LeanTween.moveLocalY(characterHolder, 0f, JUMP_TIME / 2).setEase(LeanTweenType.easeInQuad);
        });
    }

    /// <summary>
    /// Beat handler: the model squashes and springs back.
    /// </summary>
    public void StandBobbing()
    {
        LeanTween.scaleY(characterHolder, 0.85f, 0.2f).setEase(LeanTweenType.punch);
    }

    public void TogglePlayerCollider(bool state)
    {
        GetComponent<Collider>().enabled = state;
    }

    /// <summary>
    /// Called by the camera when it has run too far ahead; the UFO it sends takes the player away.
    /// </summary>
    public void PlayerDistanceDeath()
    {
        Die(DEATH_SOURCE_UFO);
    }

    private void OnTriggerEnter(Collider trigger)
    {
        if (trigger.gameObject.tag == TAG_DANGER)
        {
            if (!GameManager.Instance.godMode)
            {
                Die(trigger.gameObject.name);
                // The body is thrown by physics; the tutorial's respawn removes the body again.
                characterHolder.AddComponent<Rigidbody>();
                SoundManager.Instance.PlaySoundOneShot(GameManager.Instance.worldInfo.s_playerDeath);
                Instantiate(GameManager.Instance.prefabConfig.deathParticle, transform.position, Quaternion.identity);
            }
        }
        else if (trigger.gameObject.tag == TAG_COIN && GameManager.Instance.GameIsRunning)
        {
            PickUpCoin(trigger.gameObject);
        }
    }

    /// <summary>
    /// The coin is only hidden; its chunk hands it back to the pool. The gold is credited when the
    /// GUI coin lands, twice with the coin doubler.
    /// </summary>
    private void PickUpCoin(GameObject coin)
    {
        coin.SetActive(false);
        GuiManager.Instance.EnableSpringCoin(coin.transform);

        int coinsCredited = GameMemory.Instance.CoinDoublerActivated ? 2 : 1;
        DiscoLytics.GameOverData.CoinsCollected += coinsCredited;
        DiscoLytics.SessionData.CoinsPickedUp += coinsCredited;
        QuestManager.Instance.ReportProgress(QuestType.COLLECT_COINS, 1);
    }

    /// <summary>
    /// Stops the player and either ends the run or, inside the tutorial module, has the tutorial
    /// place the player back at the module's start.
    /// </summary>
    private void Die(string source)
    {
        GameManager.Instance.MovementInputFrozen = true;
        TogglePlayerCollider(false);
        GameManager.OnBeat -= StandBobbing;

        DeathSource = source;
        DeathSourceModule = GameManager.Instance.boardManager.CurrentModuleName;

        if (TutorialProgress.TutorialInProgress && !TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED))
        {
            TutorialManager.instance.PlayerRespawn();
        }
        else
        {
            GameManager.Instance.GameOver();
        }
    }
}
