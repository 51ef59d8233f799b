// Stand-in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): each save is a file <persistentDataPath>/cloud/<name>.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    internal class FileSavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
    }

    /// <summary>A save that was never written reads as empty data, as on the real service.</summary>
    internal class FileSavedGameClient : ISavedGameClient
    {
        private static string PathOf(string filename)
        {
            return Path.Combine(Application.persistentDataPath, "cloud", filename);
        }

        /// <summary>
        /// The strategy is ignored, and the open succeeds at once for any name, with no check and
        /// no conflict. Google Play Games answers later and can report a failure.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback(SavedGameRequestStatus.Success, new FileSavedGameMetadata { Filename = filename });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = PathOf(metadata.Filename);
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            Console.WriteLine("[GooglePlayGames] saved game " + metadata.Filename + " read (" + data.Length + " bytes)");
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        /// <summary>
        /// updateForMetadata is ignored, and the metadata is handed back as it came. The bytes are
        /// written to a local file before the callback rather than sent to the service.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            string path = PathOf(metadata.Filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, updatedBinaryData);
            Console.WriteLine("[GooglePlayGames] saved game " + metadata.Filename + " written (" + updatedBinaryData.Length + " bytes)");
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }
}
