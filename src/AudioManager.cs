/*
 * Plays named one-shot or looping sounds by adding a fresh AudioSource to a target object for each
 * call. The static Play looks the name up in a Sound array, copies its settings onto the source
 * through MusicManager, starts it after its pre-delay and, for non-looping clips, destroys the
 * source once the clip has had time to end.
 */
using System.Linq;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    public void Play(string name, GameObject target, bool disablePause = false)
    {
        // A null target falls back to the manager's own object, so the sound still plays, only not
        // from a place in the scene.
        Play(sounds, name, target != null ? target : gameObject, disablePause);
    }

    public static void Play(Sound[] sounds, string name, GameObject target, bool disablePause)
    {
        Sound sound = sounds.FirstOrDefault(s => s.name == name);

        if (sound == null)
        {
            Debug.Log($"Sound: {name} не найден!");
            return;
        }

        // A new source is added per call, so overlapping plays on one object each get their own
        // component.
        var source = target.AddComponent<AudioSource>();
        MusicManager.SetSoundSettingsOnSource(source, sound);
        // With disablePause true the source ignores AudioListener pause and keeps playing while
        // the game is paused.
        source.ignoreListenerPause = disablePause;
        source.PlayDelayed(sound.preDelayTime);

        // The source is removed after pre-delay plus clip length, e.g. 0.5 + 1 = 1.5 seconds;
        // looping sounds and sounds with no clip keep their source.
        if (!sound.loop && sound.clip != null)
        {
            Destroy(source, sound.preDelayTime + sound.clip.length);
        }
    }
}
