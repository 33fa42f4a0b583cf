/*
 * Runs the ending when the alarm clock item is applied. Operate plays the alarm sound, shows
 * objectToShow, hides the player, marks the item used, then starts the timeline and a coroutine.
 * Two paths lead on from there. When the timeline stops, Stopped sends START_FINAL_SCENE and calls
 * StartFinalScene. After seven seconds, the coroutine chooses which final scene to load
 * asynchronously, based on difficulty and progress flags.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public class BedsideTable : InteractWithInventoryItem
{
    public GameObject objectToShow;
    public PlayableDirector _director;
    public Skybox skybox;

    public override void Start()
    {
        base.Start();
        _director.stopped += Stopped;
    }

    public override bool Operate(InventoryCell cell)
    {
        Debug.Log("Применил будильник");
        Singleton<GameManager>.Instance.Audio.Play("AlarmClock", gameObject);
        objectToShow.SetActive(true);
        Singleton<GameManager>.Instance.Player.SetActive(false);
        usedList[0] = true;
        _director.Play();
        StartCoroutine(CouroutineToStartFinalScene());
        return true;
    }

    private void Stopped(PlayableDirector director)
    {
        EventManager.Instance.SendEvent(EventNames.Game.START_FINAL_SCENE);
        Singleton<GameManager>.Instance.Level.StartFinalScene();
    }

    private IEnumerator CouroutineToStartFinalScene()
    {
        // The realtime wait ignores Time.timeScale, so the seven seconds pass even if game time is
        // paused or slowed.
        yield return new WaitForSecondsRealtime(7);
        // Branches are tested in order and the first match wins. On Normal after an Easy
        // completion without KilledClown, EndEasyAfterGhost loads even if AllJacks is set. Hard
        // with AllJacks loads EndBonusJack. Otherwise KilledClown gives EndGood and anything else
        // gives EndMedium.
        if (GeneralProgressManager.Instance.IsCompletedGame(DifficultyType.Easy) && GameSettings.Instance.Difficulty == DifficultyType.Normal && !ProgressManager.Instance.PlayerInfo.KilledClown)
        {
            Singleton<GameManager>.Instance.Level.LoadFinalSceneAsync(LevelInfo.EndEasyAfterGhost);
        }
        else if (GeneralProgressManager.Instance.AllJacks && GameSettings.Instance.Difficulty == DifficultyType.Hard)
        {
            Singleton<GameManager>.Instance.Level.LoadFinalSceneAsync(LevelInfo.EndBonusJack);
        }
        else if (ProgressManager.Instance.PlayerInfo.KilledClown)
        {
            Singleton<GameManager>.Instance.Level.LoadFinalSceneAsync(LevelInfo.EndGood);
        }
        else
        {
            Singleton<GameManager>.Instance.Level.LoadFinalSceneAsync(LevelInfo.EndMedium);
        }

    }
}
