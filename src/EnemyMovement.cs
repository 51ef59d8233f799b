using UnityEngine;

/// <summary>
/// Moves an enemy one tile on every beat around a closed loop of steps, so it keeps to the same few
/// tiles. The pattern is set on each enemy prefab. The "Enemy" tag and trigger collider on
/// the prefab are what kill the player on touch.
/// </summary>
public class EnemyMovement : MonoBehaviour
{
    /// <summary>
    /// Forward on the board is -z, so (0, 0, -1) is a step away from the house.
    /// </summary>
    private static readonly Vector3[] CIRCLE_CAMP = {
        new Vector3(1, 0, 0), new Vector3(0, 0, -1), new Vector3(-1, 0, 0), new Vector3(0, 0, 1)
    };
    private static readonly Vector3[] CIRCLE_CAMP_LARGE = {
        new Vector3(1, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, -1), new Vector3(0, 0, -1),
        new Vector3(-1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 1)
    };
    private static readonly Vector3[] PATROL_HORIZONTAL = {
        new Vector3(1, 0, 0), new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(-1, 0, 0)
    };
    private static readonly Vector3[] PATROL_VERTICAL = {
        new Vector3(0, 0, -1), new Vector3(0, 0, -1), new Vector3(0, 0, 1), new Vector3(0, 0, 1)
    };

    public EnemyType pattern;

    private Vector3[] steps;
    private int moveIndex;
    private Vector3 targetPosition;

    private void OnEnable()
    {
        GameManager.OnBeat += Move;
    }

    private void OnDisable()
    {
        GameManager.OnBeat -= Move;
        LeanTween.cancel(gameObject);
    }

    /// <summary>
    /// The position at the time of the call is where the loop starts, before move 1. startAtMove
    /// counts from 1 and randomStartMove picks any move; the enemy is put where the loop has taken
    /// it by then, so it covers the same tiles whatever its start.
    /// </summary>
    public void StartSetup(int startAtMove, bool randomStartMove)
    {
        steps = GetSteps(pattern);

        if (randomStartMove)
        {
            moveIndex = Random.Range(0, steps.Length);
        }
        else
        {
            moveIndex = Mathf.Abs(startAtMove - 1) % steps.Length;
        }

        targetPosition = transform.position;
        for (int i = 0; i < moveIndex; i++)
        {
            targetPosition += steps[i];
        }

        LeanTween.cancel(gameObject);
        transform.position = targetPosition;
    }

    /// <summary>
    /// The next tile is worked out from the last target rather than the current position, so a
    /// step still tweening never shifts the loop.
    /// </summary>
    private void Move()
    {
        targetPosition += steps[moveIndex];
        moveIndex = (moveIndex + 1) % steps.Length;

        LeanTween.move(gameObject, targetPosition, 0.15f).setEase(LeanTweenType.easeOutQuad);
    }

    /// <summary>
    /// A bomb's explosion removes the enemy until its chunk hands it back to the pool.
    /// </summary>
    private void OnTriggerEnter(Collider trigger)
    {
        for (Transform t = trigger.transform; t != null; t = t.parent)
        {
            DangerBomb bomb = t.GetComponent<DangerBomb>();
            if (bomb != null)
            {
                if (bomb.explosionCollider == trigger.gameObject)
                {
                    QuestManager.Instance.ReportProgress(QuestType.ENEMIES_KILLED_BY_BOMB, 1);
                    gameObject.SetActive(false);
                }
                return;
            }
        }
    }

    private static Vector3[] GetSteps(EnemyType type)
    {
        switch (type)
        {
            case EnemyType.circleCampLarge:
                return CIRCLE_CAMP_LARGE;
            case EnemyType.patrolHorizontal:
                return PATROL_HORIZONTAL;
            case EnemyType.patrolVertical:
                return PATROL_VERTICAL;
            default:
                return CIRCLE_CAMP;
        }
    }
}
