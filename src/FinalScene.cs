/*
 * Plays the ending timeline when START_FINAL_SCENE arrives, stopping the music first. When the
 * timeline stops, it sends VICTORY with the ending type for Minimum and Medium endings, or
 * GAME_OVER for any other type, and then shows the mouse cursor.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using static EventNames;

public class FinalScene : MonoBehaviour
{
    private bool isApplicationQuit = false;

    public PlayableDirector director;
    public EndingType type;
    public Button skip;

    private void Start()
    {
        // The skip button is optional; when none is assigned, no listener is added.
        skip?.onClick.AddListener(Skip);
        director.stopped += NextSceneStart;
    }
    private void NextSceneStart(PlayableDirector playableDirector)
    {
        if (type == EndingType.Minimum || type == EndingType.Medium)
        {
            EventManager.Instance.SendEvent(Game.VICTORY, type);
        }
        else
        {
            EventManager.Instance.SendEvent(Game.GAME_OVER);
        }

        EventManager.Instance.SendEvent(UIEvents.VISIBLE_MOUSE_CURSOR, true);
    }

    private void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening(Game.START_FINAL_SCENE, StartLastScene);
    }

    private void OnDisable()
    {
        if (!isApplicationQuit)
            EventManager.Instance.StopListening(Game.START_FINAL_SCENE, StartLastScene);
    }

    private void Skip()
    {
        // Jumps to 0.01 seconds before the end, so the last bit of the timeline plays out and it
        // stops from there.
        director.time = director.playableAsset.duration - 0.01f;
    }

    private void StartLastScene()
    {
        GameManager.Instance.Music.StopPlaying();
        director.Play();
    }
}
