/*
 * Plays named music tracks from the tracks array on one AudioSource, and plays a separate
 * pause-menu track that keeps sounding while all other audio is paused through
 * AudioListener.pause. Volume goes through the mixer's exposed "MusicVolume" parameter, with
 * m_CurrentVolume mirroring the last value written. SetSoundSettingsOnSource copies a Sound's
 * settings onto any source and is also usable from other code.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
    private AudioSource m_Source;
    private AudioSource m_PauseMenuSource;
    private bool m_IsPlaying;
    private string m_NameNextTrack;
    private float m_CurrentVolume = -2f;
    
    public AudioMixer audioMixer;
    public Sound[] tracks;
    
    void Start()
    {
        m_Source = GetComponent<AudioSource>();

        if (m_Source == null)
        {
            m_Source = gameObject.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// An unknown name logs and returns without stopping what is playing; otherwise the source is
    /// reconfigured and starts after the track's preDelayTime.
    /// </summary>
    public void Play(string name, bool disablePause = false)
    {
        Sound track = tracks.FirstOrDefault(sound => sound.name == name);

        if (track == null)
        {
            Debug.Log($"Track: {name} не найден!");
            return;
        }

        SetSoundSettingsOnSource(m_Source, track);

        m_Source.PlayDelayed(track.preDelayTime);
    }

    /// <summary>
    /// Only the latest name is kept: calling with A and then B while one wait is running plays only
    /// B.
    /// </summary>
    public void PlayNextTrack(string name)
    {
        m_NameNextTrack = name;
        
        if (m_IsPlaying == false)
        {
            StartCoroutine(StartPlayNextTrack());
        }
    }
    
    /// <summary>
    /// Turns looping off so the current track can end, then polls each frame until it stops.
    /// </summary>
    IEnumerator StartPlayNextTrack()
    {
        m_IsPlaying = true;
        var _source = GetComponent<AudioSource>();
        _source.loop = false;
        while (_source.isPlaying)
        {
            yield return null;
        }

        Play(m_NameNextTrack);
        m_IsPlaying = false;
    }

    public void StopPlaying()
    {
        m_Source.Stop();
    }
    
    /// <summary>
    /// Adds a new AudioSource on each call; AudioListener.pause pauses all other sources while this
    /// one ignores it.
    /// </summary>
    public void PlayPauseMenu(string name)
    {
        Sound track = tracks.FirstOrDefault(sound => sound.name == name);

        if (track == null)
        {
            Debug.Log($"Track: {name} не найден!");
            return;
        }

        m_PauseMenuSource = gameObject.AddComponent<AudioSource>();

        SetSoundSettingsOnSource(m_PauseMenuSource, track);

        m_PauseMenuSource.ignoreListenerPause = true;
        
        AudioListener.pause = true;
        
        m_PauseMenuSource.PlayDelayed(track.preDelayTime);
    }

    /// <summary>
    /// Resumes all audio and removes the pause-menu source.
    /// </summary>
    public void StopPauseMenu()
    {
        AudioListener.pause = false;
        Destroy(m_PauseMenuSource);
    }
    
    public void TurnOnMusic()
    {
        m_CurrentVolume = -2f;
        audioMixer.SetFloat("MusicVolume", m_CurrentVolume);
    }

    /// <summary>
    /// -80 is written to the mixer, against -2 for TurnOnMusic.
    /// </summary>
    public void TurnOffMusic()
    {
        m_CurrentVolume = -80f;
        audioMixer.SetFloat("MusicVolume", m_CurrentVolume);
    }

    public void ChangeVolume(float value)
    {
        audioMixer.SetFloat("MusicVolume", value);
        m_CurrentVolume = value;
    }

    public float GetCurrentVolume()
    {
        return m_CurrentVolume;
    }
    
    public static void SetSoundSettingsOnSource(AudioSource source, Sound sound)
    {
        source.clip = sound.clip;

        source.volume = sound.volume;
        source.pitch = sound.pitch;
        source.loop = sound.loop;
        source.spatialBlend = sound.spatialBlend;
        source.reverbZoneMix = sound.reverb;
        source.maxDistance = sound.maxDistance;
        source.playOnAwake = false;

        // A custom rolloff is used only when the curve has keys; otherwise the source keeps its
        // current mode.
        if (sound.VolumeRolloff.length > 0)
        {
            source.rolloffMode = AudioRolloffMode.Custom;
            source.SetCustomCurve(AudioSourceCurveType.CustomRolloff, sound.VolumeRolloff);
        }

        // With no output group set, the source keeps whatever mixer group it already had.
        if (sound.output != null)
        {
            source.outputAudioMixerGroup = sound.output;
        }
    }
}
