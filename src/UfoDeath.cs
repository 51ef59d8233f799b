/*
 * Plays a death sequence in which a UFO flies in level with the player, beams the character up and
 * flies off. Awake caches the active player's transform and character holder; Start places the UFO
 * and starts a chain of LeanTween completions: travel in, beam grow, character lift, spin and
 * shrink, beam shrink, then travel away and deactivate. A repeating invoke flickers the light
 * texture throughout.
 */
using UnityEngine;

public class UfoDeath : MonoBehaviour
{
    Transform player;
    GameObject characterHolder;

    public float travelDistances;
    public float travelSpeed;

    public float lightBeamSpeed;
    public float playerSuckSpeed;
    public float lightFlickerSpeed;

    public GameObject lightBeam;
    public Material material;

    void Awake()
    {
        iTween.Init(gameObject);
        player = GameManager.Instance.ActivePlayer.transform;
        characterHolder = player.gameObject.GetComponent<PlayerMovement>().characterHolder;
    }

    void Start()
    {
        // Y is fixed at 0 and Z matches the player: a player at (5, 1, 30) with travelDistances 10
        // puts the UFO at (-5, 0, 30).
        gameObject.transform.position = new Vector3(player.position.x - travelDistances, 0, player.position.z);

        InvokeRepeating("ChangeLightColors", lightFlickerSpeed, lightFlickerSpeed);
        TravelToPlayer();
    }

    void TravelToPlayer()
    {
        SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.deathUFO);
        // Target X is the start X plus travelDistances, which is the player's X at Start.
        LeanTween.moveLocal(gameObject, new Vector3(transform.position.x + travelDistances, 0, player.position.z), travelSpeed).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float f) =>
        {
            // Each update forces Y to 0 and Z to the player's current Z, so the UFO follows a
            // player moving along Z while the tween moves X.
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0, player.position.z);
        }).setOnComplete(() => {
            PickUpPlayer();
        });
    }

    void PickUpPlayer()
    {
        // The beam's Y scale grows to 10, then three tweens run together on the character over
        // playerSuckSpeed: up to Y 3, 200 degrees around Y, and down to scale 0.1. Only the scale
        // tween's completion continues the chain.
        LeanTween.scaleY(lightBeam, 10, lightBeamSpeed).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            LeanTween.moveY(characterHolder, 3, playerSuckSpeed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.rotateAround(characterHolder, new Vector3(0, 1, 0), 200, playerSuckSpeed).setEase(LeanTweenType.easeInQuad);
            LeanTween.scale(characterHolder, new Vector3(0.1f, 0.1f, 0.1f), playerSuckSpeed).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
            {
                LeanTween.scaleY(lightBeam, 0.1f, lightBeamSpeed).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                {
                    TravelAway();
                });
            });
        });
    }

    void TravelAway()
    {
        // The character is hidden before the UFO leaves, so it is not shown at scale 0.1
        // afterwards.
        characterHolder.SetActive(false);
        // Flies on travelDistances past its current position, as it came in.
        LeanTween.moveLocal(gameObject, new Vector3(transform.position.x + travelDistances, 0, player.position.z), travelSpeed).setEase(LeanTweenType.easeInQuad).setOnComplete(() => 
        {
            gameObject.SetActive(false);
        });
    }

    void ChangeLightColors()
    {
        // A random vertical offset every lightFlickerSpeed seconds, starting after the first
        // interval.
        material.SetTextureOffset("_MainTex", new Vector2(0, Random.Range(0.0f, 1.0f)));
    }
}
