using UnityEngine;

/// <summary>
/// Plays music and sound effects through AudioSources on one GameObject that survives scene loads.
/// Clips are loaded from Resources "Sounds/&lt;name&gt;"; a missing clip plays nothing. The two
/// volumes are saved under "musicVolume" and "audioVolume" (0..1, default 1).
/// </summary>
public static class AudioManager
{
    static GameObject root;
    static AudioSource musicSource;

    public static float musicVolume
    {
        get { return TactilePlayerData.GetFloat("musicVolume", 1f); }
        set { TactilePlayerData.SetFloat("musicVolume", value); }
    }

    public static float audioVolume
    {
        get { return TactilePlayerData.GetFloat("audioVolume", 1f); }
        set { TactilePlayerData.SetFloat("audioVolume", value); }
    }

    /// <summary>
    /// Creates the audio object once; later calls keep the existing one.
    /// </summary>
    public static void Init()
    {
        if (root != null)
        {
            return;
        }
        root = new GameObject("AudioManager");
        Object.DontDestroyOnLoad(root);
        musicSource = root.AddComponent<AudioSource>();
        musicSource.loop = true;
        musicSource.volume = musicVolume;
    }

    /// <summary>
    /// Plays a sound effect at volume × the saved effect volume. A looping sound keeps playing;
    /// any other is removed once it has finished.
    /// </summary>
    public static void OnAudioPlay(string clip, float volume = 1f, float pitch = 1f, bool loop = false, float delay = 0f)
    {
        Init();
        AudioClip audioClip = Resources.Load<AudioClip>("Sounds/" + clip);
        if (audioClip == null)
        {
            return;
        }
        AudioSource source = root.AddComponent<AudioSource>();
        source.clip = audioClip;
        source.volume = volume * audioVolume;
        source.pitch = pitch;
        source.loop = loop;
        source.PlayDelayed(delay);
        if (!loop)
        {
            Object.Destroy(source, delay + audioClip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f));
        }
    }

    /// <summary>
    /// Switches the looping background music ("Menu", "PlayerSet").
    /// </summary>
    public static void OnSwitchMenuMusic(string name)
    {
        Init();
        AudioClip audioClip = Resources.Load<AudioClip>("Sounds/" + name);
        if (audioClip == null || musicSource.clip == audioClip)
        {
            return;
        }
        musicSource.clip = audioClip;
        musicSource.volume = musicVolume;
        musicSource.Play();
    }

    /// <summary>
    /// Applies a new music volume to the playing music; saving it is the musicVolume setter's job.
    /// </summary>
    public static void OnMusicVolumeChange(float volume)
    {
        Init();
        musicSource.volume = volume;
    }
}
