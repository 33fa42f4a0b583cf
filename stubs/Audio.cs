// Stand-in for Unity audio and animation: AudioSource plays a clip for its length (real time, paused with
// AudioListener.pause), AudioClip, AudioListener, AudioMixer, AnimationCurve and the Animator's parameters.
// No sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length => keys.Length;
    }

    public class AudioSource : Behaviour, Engine.IEngineUpdate
    {
        private float delay = -1f;
        private float played;
        private readonly List<float> oneShots = new List<float>();
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public float reverbZoneMix = 1f;
        public float maxDistance = 500f;
        public bool playOnAwake = true;
        public bool ignoreListenerPause;
        public AudioRolloffMode rolloffMode;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying => delay >= 0 || oneShots.Count > 0;
        public float time => played;

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float seconds)
        {
            if (clip == null) return;
            delay = seconds;
            played = 0;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) oneShots.Add(oneShot.length);
        }

        public void Stop()
        {
            delay = -1;
            oneShots.Clear();
        }

        /// <summary>
        /// The curve is ignored in this stub, whereas Unity applies it to the chosen property, such
        /// as the custom rolloff.
        /// </summary>
        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) { }

        internal override void OnEngineEnable()
        {
            if (playOnAwake) Play();
        }

        internal override void OnEngineDisable() => Stop();

        void Engine.IEngineUpdate.EngineUpdate()
        {
            if (!isActiveAndEnabled || (AudioListener.pause && !ignoreListenerPause)) return;
            float dt = Time.unscaledDeltaTime;
            for (int i = oneShots.Count - 1; i >= 0; i--)
                if ((oneShots[i] -= dt) <= 0) oneShots.RemoveAt(i);
            if (delay < 0) return;
            if (delay > 0)
            {
                delay = Mathf.Max(0, delay - dt);
                return;
            }
            played += dt;
            if (played < clip.length) return;
            if (loop) played -= clip.length;
            else delay = -1;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0f;
        public void SetTrigger(string name) => parameters[name] = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// This stub accepts any name and always returns true, whereas Unity returns false when the
        /// mixer exposes no parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        /// <summary>
        /// This stub finds only names set earlier, whereas Unity reads the current value of any
        /// exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
