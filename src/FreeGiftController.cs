using System;
using UnityEngine;

/// <summary>
/// The timed free gift. GameMemory.FreeGiftReadyTime holds the Unix time, in seconds, from which
/// the next gift may be taken, so the timer also runs while the game is closed. A new save holds 0,
/// so the first gift is ready at once.
/// </summary>
public class FreeGiftController : MonoBehaviour
{
    public static FreeGiftController instance = null;

    //Singleton
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public bool CheckIfReady()
    {
        return UnixTimeNow() >= GameMemory.Instance.FreeGiftReadyTime;
    }

    /// <summary>
    /// The next gift is ready FreeGiftMaxTimerInMinutes from now. Saving is left to the caller.
    /// </summary>
    public void SetTimerToMax()
    {
        GameMemory.Instance.FreeGiftReadyTime = UnixTimeNow() + GameSettings.FreeGiftMaxTimerInMinutes * 60;
    }

    private static int UnixTimeNow()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
