/*
 * Sends any object entering this trigger to the reward spawner's ball reset and re-shows its mesh.
 */
using UnityEngine;

public class RewardDespawner : MonoBehaviour 
{
	void OnTriggerEnter(Collider coll)
	{
		GuiManager.Instance.rewardSpawner.ResetBall(coll.gameObject);
		
		if (!coll.GetComponent<MeshRenderer>().enabled)
			coll.GetComponent<MeshRenderer>().enabled = true;
	}
}
