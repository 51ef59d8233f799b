using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Start-up object of the Init scene. Signs in to Google Play Games in Awake, so Authenticated is
/// known before GameManager's Start has GameMemory load the save.
/// </summary>
public class AppInitializer : MonoBehaviour
{
    /// <summary>
    /// What the Google Play Games sign-in answered. The cloud save is only used when this is true.
    /// </summary>
    public static bool Authenticated { get; set; }

    void Awake()
    {
        PlayGamesPlatform.Instance.Authenticate(delegate (bool success)
        {
            Authenticated = success;
        });
    }
}
