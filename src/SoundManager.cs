using UnityEngine;

/// <summary>
/// Plays the music and the sound effects, and is the game's clock: the beat events of
/// GameManager are fired from the playback time of the music, so a higher pitch (a speed-up)
/// brings the beats closer together just as it does the music.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance = null;

    /// <summary>
    /// Beat phases, in beats after the beat they belong to. Pre-pre and pre-beat belong to the
    /// next beat, so the order within one beat is beat, post, half, pre-pre, pre.
    /// </summary>
    private const float POST_BEAT_PHASE = 0.1f;
    private const float HALF_BEAT_PHASE = 0.5f;
    private const float PRE_PRE_BEAT_PHASE = 0.8f;
    private const float PRE_BEAT_PHASE = 0.9f;

    public AudioSource musicSource;
    public AudioSource effectsSource;
    public AudioLowPassFilter lowPassFilter;
    public SoundBank soundBank;

    [Header("Music")]
    public SongAsset houseMusic;
    public SongAsset discoSphereMusic;

    private SongAsset currentSong;
    private float lastBeatPosition;
    private float defaultCutoffFrequency;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        defaultCutoffFrequency = lowPassFilter.cutoffFrequency;
    }

    void Update()
    {
        musicSource.mute = !GameMemory.Instance.OptionsAudioMusic;

        if (currentSong == null || !musicSource.isPlaying)
            return;

        float beatPosition = BeatPosition(musicSource.time);

        float previousBeatPosition = lastBeatPosition;
        lastBeatPosition = beatPosition;

        // The clip has looped; count again from its start.
        if (beatPosition < previousBeatPosition)
        {
            previousBeatPosition = StartBeatPosition();
        }

        FireBeatEvents(previousBeatPosition, beatPosition);
    }

    public void PlaySoundOneShot(AudioContainer sound)
    {
        if (GameMemory.Instance.OptionsAudioSoundEffects)
        {
            effectsSource.PlayOneShot(sound.clip, sound.volume);
        }
    }

    /// <summary>
    /// The track of the current world, started with each run.
    /// </summary>
    public void PlayBoardMusic()
    {
        PlayMusic(GameManager.Instance.worldInfo.currentMusicTrack);
    }

    public void PlayHouseMusic(bool play)
    {
        if (play)
            PlayMusic(houseMusic);
        else
            StopMusic();
    }

    public void PlayDiscoSphereMusic(bool play)
    {
        if (play)
            PlayMusic(discoSphereMusic);
        else
            StopMusic();
    }

    /// <summary>
    /// Starts the song from its beginning at normal pitch and unfiltered; the music option only
    /// mutes it, so the beat keeps running with the music off.
    /// </summary>
    private void PlayMusic(SongAsset song)
    {
        currentSong = song;

        musicSource.Stop();
        musicSource.clip = song.clip;
        musicSource.loop = true;
        musicSource.pitch = 1f;
        musicSource.mute = !GameMemory.Instance.OptionsAudioMusic;
        lowPassFilter.cutoffFrequency = defaultCutoffFrequency;
        musicSource.Play();

        lastBeatPosition = StartBeatPosition();
    }

    private void StopMusic()
    {
        musicSource.Stop();
        currentSong = null;
    }

    /// <summary>
    /// Playback time in beats since the first beat, e.g. 2.5 s into a 120 bpm song whose first
    /// beat is at 0.5 s gives 4.
    /// </summary>
    private float BeatPosition(float time)
    {
        return (time - currentSong.firstBeat) * currentSong.bpm / 60f;
    }

    /// <summary>
    /// Just before the clip's start, so a beat at time 0 is fired too.
    /// </summary>
    private float StartBeatPosition()
    {
        return BeatPosition(0f) - 0.0001f;
    }

    /// <summary>
    /// Fires, in time order, every beat event whose moment lies in (from, to]. Nothing is fired
    /// before the pre-pre-beat of the first beat.
    /// </summary>
    private void FireBeatEvents(float from, float to)
    {
        from = Mathf.Max(from, PRE_PRE_BEAT_PHASE - 1f - 0.0001f);

        for (int beat = Mathf.FloorToInt(from); beat <= Mathf.FloorToInt(to); beat++)
        {
            FireIfDue(beat, from, to, GameManager.OnBeat);
            FireIfDue(beat + POST_BEAT_PHASE, from, to, GameManager.OnPostBeat);
            FireIfDue(beat + HALF_BEAT_PHASE, from, to, GameManager.OnHalfBeat);
            FireIfDue(beat + PRE_PRE_BEAT_PHASE, from, to, GameManager.OnPrePreBeat);
            FireIfDue(beat + PRE_BEAT_PHASE, from, to, GameManager.OnPreBeat);
        }
    }

    private void FireIfDue(float moment, float from, float to, System.Action beatEvent)
    {
        if (moment > from && moment <= to && beatEvent != null)
        {
            beatEvent();
        }
    }
}
