/*
 * Drives a spike trap on the game's beat: while enabled it listens to GameManager.OnBeat,
 * alternately fires and retracts the spikes, and keeps the death collider on only from the moment
 * a firing starts until the spikes begin dropping again.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class DangerSpikes : MonoBehaviour {

    public BoxCollider deathCollider;
    public GameObject spikes;
    /// <summary>
    /// Beats left before the next firing; after any call to Counter it is always 0 or 1.
    /// </summary>
    private int spikeCountdown;

    void OnEnable(){
        GameManager.OnBeat += Counter;
    }

    void OnDisable(){
        GameManager.OnBeat -= Counter;
    }

    public void SetStartingMove(int startingMove){
        switch(startingMove){
            case 0: //start the spikes off at either spot.
                // Random.Range with int arguments excludes the upper bound, so this gives 0 or 1.
                spikeCountdown = UnityEngine.Random.Range(0,2);
                break;
            case 1: //start the spikes off already out.
                spikeCountdown = 1;
                break;
            case 2: //start the spikes off having just retracted, and counting down to being out.
                spikeCountdown = 0;
                break;
        }
    }

    void Counter(){
        if (spikeCountdown == 0){
            FireSpike();
        } else {
            LeanTween.moveLocalY(spikes, -0.5f, 0.05f).setEase(LeanTweenType.easeOutQuad);
        }

        // Example: at 1 the spikes retract and the count becomes 0; the next beat fires and wraps
        // -1 back to 1, so the spikes fire every second beat.
        spikeCountdown--;
        if (spikeCountdown < 0){
            spikeCountdown = 1;
        }
    }

    void FireSpike(){
        deathCollider.enabled = true;
        LeanTween.moveLocalY(spikes, -0.05f, 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() => {
            LeanTween.moveLocalY(spikes, -1f, 0.25f).setEase(LeanTweenType.easeOutQuad).setDelay(0.1f).setOnStart(() => {
                deathCollider.enabled = false;
            });
        });
    }
}
