/*
 * Pushes the player one step in a fixed direction when they enter the arrow's trigger.
 * SetDirection sets both the push vector and the model rotation. OnTriggerEnter then freezes
 * movement input, and a short delayed call performs the forced move and reports quest progress.
 */
using UnityEngine;

public class DangerArrow : MonoBehaviour 
{
	public GameObject modelHolder;
	[HideInInspector]
	public Vector2 dirCoords;
	DangerDirection arrowDirection;
	/// <summary>
	/// Limits the ARROWS_HIT report to once per enable. OnDisable clears it again.
	/// </summary>
	private bool hasAlreadyBeenCounted = false;

	private void OnDisable()
	{
		hasAlreadyBeenCounted = false;
	}

	public void SetDirection(DangerDirection direction)
	{
		arrowDirection = direction;

		switch (direction)
		{
			case DangerDirection.up:
				dirCoords = new Vector2(0, 1);
				modelHolder.transform.eulerAngles = new Vector3(0, -180, 0);
				break;

			case DangerDirection.right:
				dirCoords = new Vector2(1, 0);
				modelHolder.transform.eulerAngles = new Vector3(0, -90, 0);
				break;

			case DangerDirection.down:
				dirCoords = new Vector2(0, -1);
				modelHolder.transform.eulerAngles = new Vector3(0, 0, 0);
				break;

			case DangerDirection.left:
				dirCoords = new Vector2(-1, 0);
				modelHolder.transform.eulerAngles = new Vector3(0, 90, 0);
				break;
		}
	}

	private void OnTriggerEnter(Collider trigger)
	{
		if (trigger.gameObject.tag == "Player" && !GameManager.Instance.godMode)
		{
			// Zeroed so the jump cooldown cannot block the forced move. The saved value is
			// restored after the move.
			float savedMinTimeBetweenJump = GameManager.Instance.ActivePlayer.minTimeBetweenJump;
			GameManager.Instance.ActivePlayer.minTimeBetweenJump = 0;
			GameManager.Instance.MovementInputFrozen = true;

			LeanTween.delayedCall(0.075f, () =>
			{
				if (GameManager.Instance.GameIsRunning)
				{
					GameManager.Instance.MovementInputFrozen = false;
					// After SetDirection each axis of dirCoords is -1, 0 or 1, so the int casts
					// are exact.
					GameManager.Instance.ActivePlayer.MovePlayer((int)dirCoords.x, (int)dirCoords.y, true);
					GameManager.Instance.ActivePlayer.minTimeBetweenJump = savedMinTimeBetweenJump;
				}
				// Up pushes reverse the camera row, only when the player was pushed.
				if (GameManager.Instance.GameIsRunning && arrowDirection == DangerDirection.up)
				{
					GameManager.Instance.ActiveCamera.ReverseRow();
				}

				if (!hasAlreadyBeenCounted)
				{
					QuestManager.Instance.ReportProgress(QuestType.ARROWS_HIT, 1);
					hasAlreadyBeenCounted = true;
				}
			});
		}
	}

}
