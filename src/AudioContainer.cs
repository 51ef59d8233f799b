using UnityEngine;

/// <summary>
/// One sound effect with its playback volume. On a character sheet, overwrite picks the
/// character's sound over the default one from the sound bank.
/// </summary>
[System.Serializable]
public class AudioContainer
{
    public AudioClip clip;
    public float volume = 1f;
    public bool overwrite;
}
