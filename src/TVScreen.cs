/*
 * Switches the house TV between an ad texture and a flickering static texture based on rewarded
 * video availability, and enables its floor button and speech bubble to match. Ad manager events
 * turn it on when a video becomes available and off when one starts playing.
 */
using UnityEngine;

public class TVScreen : MonoBehaviour
{
    public Material tvScreen;
    public Texture2D flimmerTex;
    public Texture2D adsTex;
    public FloorButton tvFloorButton;
    public GameObject speechBubble;

    void Awake ()
    {
        ToggleScreenContent(false);

        // Starts non-interactive until a video is reported available.
        tvFloorButton.IsTvButton = true;
        tvFloorButton.ToggleButtonInteract(false);
    }

    void OnEnable()
    {
        FyberManager.OnRewardedVideoAvailable += ToggleScreenOn;
        FyberManager.OnRewardedVideoStartedPlaying += ToggleScreenOff;

        // Covers a video that became ready before this object subscribed to the event.
        if (FyberManager.Instance.VideoIsAvailable())
            ToggleScreenOn();
    }

    void OnDisable()
    {
        FyberManager.OnRewardedVideoAvailable -= ToggleScreenOn;
        FyberManager.OnRewardedVideoStartedPlaying -= ToggleScreenOff;
    }

    void ToggleScreenOn ()
    {
        ToggleScreenContent(true);
    }

    void ToggleScreenOff()
    {
        ToggleScreenContent(false);
    }

    void MaterialOffset ()
    {
        float f = Random.Range(0.0f, 1.0f);
        tvScreen.SetTextureOffset("_MainTex", new Vector2(f, -f));
    }

    void ToggleScreenContent (bool showContent)
    {
        if(showContent && !TutorialProgress.TutorialInProgress)
        {
            CancelInvoke("MaterialOffset");
            tvScreen.SetTextureOffset("_MainTex", new Vector2(0, 0));
            // Scale -1 on X mirrors the ad texture horizontally, and the offset is reset after the
            // flicker loop stops.
            tvScreen.SetTextureScale("_MainTex", new Vector2(-1, 1));
            tvScreen.SetTexture("_MainTex", adsTex);
        }
        else
        {
            tvScreen.SetTexture("_MainTex", flimmerTex);
            // Every 0.05 s MaterialOffset shifts the texture by a random amount to give the
            // flicker.
            InvokeRepeating("MaterialOffset", 0.0f, 0.05f);
        }

        // The button and bubble follow showContent even when a running tutorial keeps the static
        // texture on screen.
        tvFloorButton.ToggleButtonInteract(showContent);
        speechBubble.SetActive(showContent);
    }
}
