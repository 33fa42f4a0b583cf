/*
 * Serializable settings for one named sound; SoundManager passes an array of these, with a name,
 * to AudioManager.Play.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public float volume = 1f;
    public float pitch = 1f;
    public bool loop;
    public float spatialBlend;
    public float reverb = 1f;
    public float maxDistance = 500f;
    public float preDelayTime;
    public AnimationCurve VolumeRolloff = new AnimationCurve();
    public AudioMixerGroup output;
}
