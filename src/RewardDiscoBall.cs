/*
 * The first press on a ball selects it and stops it bouncing. A later press opens it, once the
 * spawner has set openBall.
 */
using UnityEngine;

public class RewardDiscoBall : MonoBehaviour 
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			if (!GuiManager.Instance.rewardSpawner.ballIsChosen)
			{
				GuiManager.Instance.rewardSpawner.ballIsChosen = true;
				GuiManager.Instance.rewardSpawner.StopBouncing(this.gameObject);
			}
			else
			{
				if (GuiManager.Instance.rewardSpawner.openBall)
				{
					GuiManager.Instance.rewardSpawner.PickBall();
				}
			}
		}
	}
}
