using UnityEngine;

public class SideLabel : MonoBehaviour
{
    public GameObject textObj;
    public UILabel text;
    public UILabel shadow;

    public void Show(string msg, bool screenShake = false)
    {
        text.text = msg;
        shadow.text = msg;
        this.gameObject.SetActive(true);
        Animate();
        if(screenShake == true)
        {
            Camera.main.GetComponent<CameraScript>().ScreenShake(0.3f, 0.05f);
        }
    }

    void Animate()
    {
        // Reset off-screen on every call, so each message slides in from the left; the tweens of
        // an earlier message are cancelled.
        LeanTween.cancel(textObj);
        textObj.transform.localPosition = new Vector3(-500, 0, 0);
        LeanTween.moveLocalX(textObj, 0, 0.3f).setEase(LeanTweenType.easeInQuad);
        // The exit waits 1 s and starts 0.7 s after the entry ends, then hides the object.
        LeanTween.moveLocalX(textObj, 500, 0.3f).setDelay(1f).setEase(LeanTweenType.easeInQuad).setOnComplete(Hide);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
