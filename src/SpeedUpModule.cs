/*
 * On the player's first entry into this trigger, raises game speed, scores the module's position,
 * and swaps the force field for glowing tiles and particle effects.
 */
using UnityEngine;

public class SpeedUpModule : MonoBehaviour
{

    public GameObject forceField;
    public ParticleSystem activateEffects1;
    public ParticleSystem activateEffects2;
    public GameObject glowTileHolder;

    private bool speedUpTriggered;

    private void OnTriggerEnter(Collider trigger)
    {
        if (trigger.gameObject.tag == "Player" && !speedUpTriggered)
        {
            speedUpTriggered = true;
            GameManager.Instance.gameSpeedHandler.IncreaseGameSpeed();
            // Score is the Z position cast to int minus one: z 42.7 gives 42, then 41.
            GameManager.Instance.scoreManager.CheckScore((int)transform.position.z - 1);
            forceField.SetActive(false);
            glowTileHolder.SetActive(true);
            activateEffects1.Play();
            activateEffects2.Play();
        }
    }
}
