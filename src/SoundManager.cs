/*
 * Plays named sounds from its array on its own object through AudioManager, and sets the mixer's
 * "SoundVolume" parameter. GetCurrentVolume reports -2 until ChangeVolume is first called.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    private float m_CurrentVolume = -2f;

    public AudioMixer audioMixer;
    public Sound[] sounds;

    public void Play(string name)
    {
        AudioManager.Play(sounds, name, gameObject, false);
    }

    public void ChangeVolume(float value)
    {
        audioMixer.SetFloat("SoundVolume", value);
        m_CurrentVolume = value;
    }

    public float GetCurrentVolume()
    {
        return m_CurrentVolume;
    }
}
