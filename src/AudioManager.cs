using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music, UI music and sound effects on audio sources of one hidden object that
/// lives across scenes. Named sound effects are loaded from Resources (SFX_RESOURCE_PATH + name).
/// </summary>
public class AudioManager : SingletonComponent<AudioManager>
{
    #region Classes

    /// <summary>
    /// A looping sound effect: optional start clip, the loop, optional end clip, keyed by an id.
    /// </summary>
    protected class LoopingSFX
    {
        /// <summary>
        /// While its entry is in m_LoopingSFX, this source belongs to the entry, and
        /// GetFreeSFXSource will not hand it out.
        /// </summary>
        public AudioSource Source;
        public AudioClip Loop;
        public AudioClip End;
        public float Volume;
    }

    #endregion

    #region Members

    public const string SFX_RESOURCE_PATH = "Audio/SFX/";

    protected AudioSource m_MusicSource;
    protected AudioSource m_UIMusicSource;
    protected readonly List<AudioSource> m_SFXSources = new List<AudioSource>();
    protected readonly Dictionary<string, LoopingSFX> m_LoopingSFX = new Dictionary<string, LoopingSFX>();
    /// <summary>
    /// May cache null for a missing clip; FindSFX tries the load again whenever the cached value is
    /// null.
    /// </summary>
    protected readonly Dictionary<string, AudioClip> m_SFXCache = new Dictionary<string, AudioClip>();

    // Sources paused by PauseAll, so ResumeAll only resumes what was playing.
    protected readonly List<AudioSource> m_PausedSources = new List<AudioSource>();

    protected bool m_IsMusicLooping = true;
    protected float m_MusicVolume = 1f;
    protected float m_SFXVolume = 1f;
    protected float m_VOSFXVolume = 1f;
    protected bool m_IsSFXMuted;
    protected bool m_IsVOEnabled = true;

    #endregion

    #region Properties

    public float MusicVolume
    {
        get { return m_MusicVolume; }
    }

    public float SFXVolume
    {
        get { return m_SFXVolume; }
    }

    /// <summary>
    /// Volume of the voice-overs; lowered while a special plays its music.
    /// </summary>
    public float VOSFXVolume
    {
        get { return m_VOSFXVolume; }
        set { m_VOSFXVolume = value; }
    }

    public bool IsSFXMuted
    {
        get { return m_IsSFXMuted; }
    }

    public bool IsVOEnabled
    {
        get { return m_IsVOEnabled; }
    }

    protected AudioSource MusicSource
    {
        get
        {
            // Created on first use. Unity's == null is also true once the component is destroyed,
            // so a new one is added then.
            if (m_MusicSource == null)
            {
                m_MusicSource = gameObject.AddComponent<AudioSource>();
            }
            return m_MusicSource;
        }
    }

    protected AudioSource UIMusicSource
    {
        get
        {
            if (m_UIMusicSource == null)
            {
                m_UIMusicSource = gameObject.AddComponent<AudioSource>();
            }
            return m_UIMusicSource;
        }
    }

    #endregion

    #region Unity Life Cycle

    /// <summary>
    /// The sources live on the manager's own object, hidden and kept across scene loads.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        gameObject.hideFlags = HideFlags.HideInHierarchy;
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void Update()
    {
        // A loop whose start clip has ended goes on with the loop clip; an end clip that has
        // ended frees its entry.
        List<string> finished = null;
        foreach (KeyValuePair<string, LoopingSFX> pair in m_LoopingSFX)
        {
            LoopingSFX loop = pair.Value;
            // A paused source is also not playing; without this check a paused start clip would be
            // swapped for the loop, or a paused end clip's entry would be freed.
            if (!loop.Source.isPlaying && !m_PausedSources.Contains(loop.Source))
            {
                // The source still holds a clip other than the loop, so the start clip has just
                // ended. Switch to the loop.
                if (loop.Loop != null && loop.Source.clip != loop.Loop)
                {
                    PlayOn(loop.Source, loop.Loop, true, loop.Volume);
                }
                else if (loop.Loop == null)
                {
                    (finished = finished ?? new List<string>()).Add(pair.Key);
                }
            }
        }
        // Entries are removed after the loop because changing a Dictionary while enumerating it
        // throws.
        if (finished != null)
        {
            foreach (string id in finished)
            {
                m_LoopingSFX.Remove(id);
            }
        }
    }

    #endregion

    #region Public Methods - Music

    public void SetMusicAsLooping(bool isLooping)
    {
        m_IsMusicLooping = isLooping;
        MusicSource.loop = isLooping;
    }

    /// <summary>
    /// Plays the last music clip again.
    /// </summary>
    public void PlayMusic()
    {
        // The clip stays on the source after Stop, so this replays it from the start.
        if (MusicSource.clip != null)
        {
            PlayOn(MusicSource, MusicSource.clip, m_IsMusicLooping, m_MusicVolume);
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        PlayMusic(clip, m_IsMusicLooping, m_MusicVolume);
    }

    public void PlayMusic(AudioClip clip, float volume)
    {
        PlayMusic(clip, m_IsMusicLooping, volume);
    }

    /// <summary>
    /// Plays a music clip; keepPosition keeps the play position when the same clip is already
    /// playing, startTime (seconds) is where a new clip starts.
    /// </summary>
    public void PlayMusic(AudioClip clip, bool isLooping, float volume, bool keepPosition = false, int startTime = 0)
    {
        if (clip == null)
        {
            return;
        }
        // The values are stored and become the defaults for the shorter overloads.
        m_IsMusicLooping = isLooping;
        m_MusicVolume = volume;
        // The position is kept only if the same clip is playing now; a stopped or paused source
        // starts again.
        if (keepPosition && MusicSource.clip == clip && MusicSource.isPlaying)
        {
            MusicSource.loop = isLooping;
            MusicSource.volume = volume;
            return;
        }
        PlayOn(MusicSource, clip, isLooping, volume);
        // Set after Play, because Play starts from the beginning.
        MusicSource.time = startTime;
    }

    public void StopMusic()
    {
        MusicSource.Stop();
    }

    /// <summary>
    /// UI music plays on its own source, next to the game music (specials' jingle).
    /// </summary>
    public void PlayUIMusic(AudioClip clip)
    {
        if (clip != null)
        {
            // UI music never loops and uses the music volume.
            PlayOn(UIMusicSource, clip, false, m_MusicVolume);
        }
    }

    public void StopUIMusic()
    {
        UIMusicSource.Stop();
    }

    #endregion

    #region Public Methods - SFX

    public AudioClip FindSFX(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        AudioClip clip;
        if (!m_SFXCache.TryGetValue(name, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>(SFX_RESOURCE_PATH + name);
            m_SFXCache[name] = clip;
        }
        return clip;
    }

    public AudioClip GetSFXClip(string name)
    {
        return FindSFX(name);
    }

    public void PlaySFX(AudioClip clip)
    {
        PlaySFX(clip, m_SFXVolume);
    }

    public void PlaySFX(AudioClip clip, float volume)
    {
        if (clip == null || m_IsSFXMuted)
        {
            return;
        }
        PlayOn(GetFreeSFXSource(), clip, false, volume);
    }

    public void PlaySFX(string name)
    {
        PlaySFX(FindSFX(name), m_SFXVolume);
    }

    /// <summary>
    /// Plays a named sound effect; isLooping keeps it going until StopSFX, delay is in seconds.
    /// </summary>
    public void PlaySFX(string name, bool isLooping, float delay, float volume)
    {
        AudioClip clip = FindSFX(name);
        if (clip == null || m_IsSFXMuted)
        {
            return;
        }
        if (delay > 0f)
        {
            // Mute is checked when the sound is scheduled, not when it plays. StopAllAudio cancels
            // a sound that is still pending. A looping delayed sound is not tracked as a looping
            // entry, so only StopSFX(clip) stops it.
            StartCoroutine(PlayDelayed(clip, isLooping, delay, volume));
        }
        else
        {
            PlayOn(GetFreeSFXSource(), clip, isLooping, volume);
        }
    }

    public void PlayDelayedSfx(string name, float delay)
    {
        PlaySFX(name, false, delay, m_SFXVolume);
    }

    public void PlayRandomSFX(AudioClip[] clips)
    {
        if (clips != null && clips.Length > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so the index is 0 to
            // Length-1.
            PlaySFX(clips[Random.Range(0, clips.Length)]);
        }
    }

    public bool IsSFXPlaying(AudioClip clip)
    {
        foreach (AudioSource source in m_SFXSources)
        {
            if (source.clip == clip && source.isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    public void StopSFX(AudioClip clip)
    {
        foreach (AudioSource source in m_SFXSources)
        {
            // This also stops sources held by looping entries, but those entries stay in
            // m_LoopingSFX.
            if (source.clip == clip)
            {
                source.Stop();
            }
        }
    }

    #endregion

    #region Public Methods - Looping SFX

    public void PlayLoopingSFX(string id, AudioClip loop)
    {
        PlayLoopingSFX(id, null, loop, null, m_SFXVolume, false);
    }

    public void PlayLoopingSFX(string id, AudioClip loop, float volume, bool replaceIfPlaying)
    {
        PlayLoopingSFX(id, null, loop, null, volume, replaceIfPlaying);
    }

    public void PlayLoopingSFX(string id, string loop, float volume)
    {
        PlayLoopingSFX(id, null, FindSFX(loop), null, volume, false);
    }

    public void PlayLoopingSFX(string id, string start, string loop, string end, float volume = 1f, bool replaceIfPlaying = false)
    {
        PlayLoopingSFX(id, FindSFX(start), FindSFX(loop), FindSFX(end), volume, replaceIfPlaying);
    }

    /// <summary>
    /// Plays start then loop until StopLoopingSFX(id); a loop already playing under this id is
    /// kept unless replaceIfPlaying.
    /// </summary>
    public void PlayLoopingSFX(string id, AudioClip start, AudioClip loop, AudioClip end, float volume = 1f, bool replaceIfPlaying = false)
    {
        if (m_IsSFXMuted || (start == null && loop == null))
        {
            return;
        }
        LoopingSFX current;
        if (m_LoopingSFX.TryGetValue(id, out current))
        {
            // The same loop already running under this id keeps playing, and the new start clip is
            // ignored.
            if (!replaceIfPlaying && current.Loop == loop)
            {
                return;
            }
            // The old source is stopped and its entry removed first, so GetFreeSFXSource may hand
            // that same source back.
            current.Source.Stop();
            m_LoopingSFX.Remove(id);
        }
        LoopingSFX entry = new LoopingSFX();
        entry.Source = GetFreeSFXSource();
        entry.Loop = loop;
        entry.End = end;
        entry.Volume = volume;
        m_LoopingSFX[id] = entry;
        if (start != null)
        {
            PlayOn(entry.Source, start, false, volume);
        }
        else
        {
            // Here loop is non-null, because the earlier check returned when start and loop were
            // both null.
            PlayOn(entry.Source, loop, true, volume);
        }
    }

    public void StopLoopingSFX(string id)
    {
        StopLoopingSFX(id, false);
    }

    /// <summary>
    /// Stops the loop; unless stopImmediately, its end clip plays.
    /// </summary>
    public void StopLoopingSFX(string id, bool stopImmediately)
    {
        LoopingSFX loop;
        if (!m_LoopingSFX.TryGetValue(id, out loop))
        {
            return;
        }
        loop.Source.Stop();
        // Taken off the paused list so that ResumeAll does not restart it and Update can free the
        // entry.
        m_PausedSources.Remove(loop.Source);
        if (!stopImmediately && loop.End != null)
        {
            // The entry now only holds the end clip; Update frees it when it has ended.
            loop.Loop = null;
            PlayOn(loop.Source, loop.End, false, loop.Volume);
        }
        else
        {
            m_LoopingSFX.Remove(id);
        }
    }

    public void StopAllLoopingSFX()
    {
        foreach (LoopingSFX loop in m_LoopingSFX.Values)
        {
            loop.Source.Stop();
            m_PausedSources.Remove(loop.Source);
        }
        m_LoopingSFX.Clear();
    }

    public void ChangeLoopingSFXVolume(string id, float volume)
    {
        LoopingSFX loop;
        if (m_LoopingSFX.TryGetValue(id, out loop))
        {
            loop.Volume = volume;
            // Also stored in the entry, so the loop that follows a start clip uses the new volume.
            loop.Source.volume = volume;
        }
    }

    #endregion

    #region Public Methods - All

    /// <summary>
    /// Pauses every source that is playing (pause menu, fail popup).
    /// </summary>
    public void PauseAll()
    {
        // Each source is added at most once, because a source that is already paused is no longer
        // playing.
        foreach (AudioSource source in AllSources())
        {
            if (source.isPlaying)
            {
                source.Pause();
                m_PausedSources.Add(source);
            }
        }
    }

    public void ResumeAll()
    {
        foreach (AudioSource source in m_PausedSources)
        {
            // Skips a source whose component has been destroyed since it was paused.
            if (source != null)
            {
                source.UnPause();
            }
        }
        m_PausedSources.Clear();
    }

    public void StopAllAudio()
    {
        // Cancels delayed sound effects that have not started yet.
        StopAllCoroutines();
        foreach (AudioSource source in AllSources())
        {
            source.Stop();
        }
        // Entries are dropped without playing their end clips.
        m_LoopingSFX.Clear();
        m_PausedSources.Clear();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Reading the music properties creates those sources if they do not exist yet.
    /// </summary>
    protected IEnumerable<AudioSource> AllSources()
    {
        yield return MusicSource;
        yield return UIMusicSource;
        foreach (AudioSource source in m_SFXSources)
        {
            yield return source;
        }
    }

    protected AudioSource GetFreeSFXSource()
    {
        foreach (AudioSource source in m_SFXSources)
        {
            // A source is free only if it is stopped, not paused and not held by a looping entry.
            // Otherwise a start clip that has just ended could be taken before Update switches it
            // to the loop. The pool only grows.
            if (!source.isPlaying && !m_PausedSources.Contains(source) && !IsLoopSource(source))
            {
                return source;
            }
        }
        AudioSource added = gameObject.AddComponent<AudioSource>();
        m_SFXSources.Add(added);
        return added;
    }

    protected bool IsLoopSource(AudioSource source)
    {
        foreach (LoopingSFX loop in m_LoopingSFX.Values)
        {
            if (loop.Source == source)
            {
                return true;
            }
        }
        return false;
    }

    protected void PlayOn(AudioSource source, AudioClip clip, bool isLooping, float volume)
    {
        source.clip = clip;
        source.loop = isLooping;
        source.volume = volume;
        source.Play();
    }

    protected IEnumerator PlayDelayed(AudioClip clip, bool isLooping, float delay, float volume)
    {
        // WaitForSeconds uses scaled time, so the delay stretches or shrinks with Time.timeScale.
        yield return new WaitForSeconds(delay);
        PlayOn(GetFreeSFXSource(), clip, isLooping, volume);
    }

    #endregion
}
