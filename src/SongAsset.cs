using UnityEngine;

/// <summary>
/// A music track and its tempo. The beat events are fired from the track's playback time, so the
/// tempo must match the clip.
/// </summary>
public class SongAsset : ScriptableObject
{
    public AudioClip clip;
    public float bpm = 60f;
    /// <summary>
    /// Seconds into the clip where the first beat falls.
    /// </summary>
    public float firstBeat;
}
