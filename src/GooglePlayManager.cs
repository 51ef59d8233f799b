using System;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// The cloud save through Play Games saved games. A save is opened by name, then read or
/// written. Callers check AppInitializer.Authenticated first.
/// </summary>
public class GooglePlayManager : MonoBehaviour
{
    public static GooglePlayManager Instance = null;

    //Singleton
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Opening a name that was never saved gives an empty save, so onLoaded gets an empty string
    /// when there is no cloud save.
    /// </summary>
    public void LoadCloudData(string fileName, Action<string> onLoaded, Action<string> onError)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        savedGameClient.OpenWithAutomaticConflictResolution(fileName, ConflictResolutionStrategy.UseLongestPlaytime, delegate (SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status != SavedGameRequestStatus.Success)
            {
                onError(status.ToString());
                return;
            }

            savedGameClient.ReadBinaryData(game, delegate (SavedGameRequestStatus readStatus, byte[] data)
            {
                if (readStatus == SavedGameRequestStatus.Success)
                {
                    onLoaded(Encoding.UTF8.GetString(data));
                }
                else
                {
                    onError(readStatus.ToString());
                }
            });
        });
    }

    /// <summary>
    /// onSaved runs only when the write went through; a failure is just logged.
    /// </summary>
    public void SaveCloudData(string fileName, string data, Action onSaved)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        savedGameClient.OpenWithAutomaticConflictResolution(fileName, ConflictResolutionStrategy.UseLongestPlaytime, delegate (SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status != SavedGameRequestStatus.Success)
            {
                DiscoConsole.Instance.Log("Cloud save couldn't be opened: " + status, DiscoConsole.DiscoLogType.GooglePlay);
                return;
            }

            savedGameClient.CommitUpdate(game, new SavedGameMetadataUpdate(), Encoding.UTF8.GetBytes(data), delegate (SavedGameRequestStatus commitStatus, ISavedGameMetadata savedGame)
            {
                if (commitStatus == SavedGameRequestStatus.Success)
                {
                    onSaved();
                }
                else
                {
                    DiscoConsole.Instance.Log("Cloud save couldn't be written: " + commitStatus, DiscoConsole.DiscoLogType.GooglePlay);
                }
            });
        });
    }
}
