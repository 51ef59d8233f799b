/*
 * Runs the logo intro with LeanTween while the object is enabled. Both logo parts slide to local x
 * 0, the holder bobs up and down without end, and a coroutine punches each part's scale every four
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class LogoAnimation : MonoBehaviour {
    
    [Header("Base object")]
    public GameObject logoHolder;
    [Header("Disco Part")]
    public GameObject discoLogo;
    public float discoFirstBounceDelay, discoDelay;
    public Vector3 discoBounceAmount;
    [Header("Flip Part")]
    public GameObject flipLogo;
    public float flipFirstBounceDelay, flipDelay;
    public Vector3 flipBounceAmount;

    /// <summary>
    /// Kept so that OnDisable can stop this exact coroutine instance.
    /// </summary>
    IEnumerator coroutine;
    private void OnEnable() {
        // Each part eases to x 0 over one second after a 0.3 s delay.
        LeanTween.moveLocalX(discoLogo, 0, 1f).setDelay(0.3f).setEase(LeanTweenType.easeOutExpo);
        LeanTween.moveLocalX(flipLogo, 0, 1f).setDelay(0.3f).setEase(LeanTweenType.easeOutExpo);
        // Ping-pongs the holder's local y to 7.3 and back, taking 3.3 s each way, until it is
        // cancelled.
        LeanTween.moveLocalY(logoHolder, 7.3f, 3.3f).setEase(LeanTweenType.linear).setLoopPingPong();

        coroutine = Bounce();
        StartCoroutine(coroutine);
    }
    private void OnDisable() {
        // Stops the bounce loop and the holder's looping tween; OnEnable starts both again.
        StopCoroutine(coroutine);
        LeanTween.cancel(logoHolder);
    }
    IEnumerator Bounce() {
        yield return new WaitForSeconds(4f);
        while (true) {
            // Each part has its own delay, so the two punches can be staggered within the
            // four-second cycle.
            LeanTween.scale(discoLogo, discoBounceAmount, 0.8f).setDelay(discoDelay).setEase(LeanTweenType.punch);
            LeanTween.scale(flipLogo, flipBounceAmount, 0.8f).setDelay(flipDelay).setEase(LeanTweenType.punch);
            yield return new WaitForSeconds(4f);
        }
    }
}
