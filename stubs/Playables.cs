// Stand-in for Unity's Timeline player: a PlayableDirector plays its asset for the asset's duration in game
// time and raises `stopped` when it reaches the end, also when a skip sets its time to the end.
using System;

namespace UnityEngine.Playables
{
    public class PlayableAsset : ScriptableObject
    {
        public double duration;
    }

    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour, Engine.IEngineUpdate
    {
        public PlayableAsset playableAsset;
        public double time;
        public PlayState state { get; private set; }
        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            time = 0;
            state = PlayState.Playing;
        }

        public void Stop()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            time = 0;
            stopped?.Invoke(this);
        }

        void Engine.IEngineUpdate.EngineUpdate()
        {
            if (state != PlayState.Playing || !isActiveAndEnabled) return;
            if (time >= (playableAsset?.duration ?? 0)) Stop();
            else time += Time.deltaTime;
        }
    }
}
