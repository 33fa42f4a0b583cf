/*
 * Plays a cutscene that reveals a code when the item is applied. Operate locks player control and
 * records KnowsHorseCode and a Checkpoint analytics event. Its coroutine plays a sound, swaps in
 * the code material after 0.65 s, hides the player, removes the enemy and starts directorHorse.
 * The timeline stopping and the skip button both restore play: a Park enemy is recreated, the
 * player moves to cameraHorse and control unlocks. The skipped flag stops Stopped from repeating
 * that restore after a skip.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Playables;
using UnityEngine.UI;

public class Horse : InteractWithInventoryItem
{
    private Renderer _renderer;
    /// <summary>
    /// Skip sets this flag so that a later stop callback only shows the hint message. Stopped
    /// clears it again.
    /// </summary>
    private bool skipped = false;
    public Material code;
    public PlayableDirector directorHorse;
    public Camera cameraHorse;
    public Button skip;

    public override void Start()
    {
        base.Start();
        _renderer = GetComponent<Renderer>();
        directorHorse.stopped += Stopped;
        skip.onClick.AddListener(Skip);
        if (usedList.All(item => item))
        {
            // Restores the revealed code material for a horse that saved progress already marks as
            // used.
            _renderer.material = code;
        }
    }

    public override bool Operate(InventoryCell cell)
    {
        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, true);
        StartCoroutine(CoroutineToStartStopDirector());
        usedList[0] = true;
        ProgressManager.Instance.PlayerInfo.KnowsHorseCode = true;
        Analytics.CustomEvent("Checkpoint", new System.Collections.Generic.Dictionary<string, object>
                {
                    { "name", "Horse" }
                });
        return true;
    }

    IEnumerator CoroutineToStartStopDirector()
    {
        Singleton<GameManager>.Instance.Audio.Play("Bottle", gameObject);
        yield return new WaitForSeconds(0.65f);
        _renderer.material = code;
        Singleton<GameManager>.Instance.Player.SetActive(false);
        Singleton<GameManager>.Instance.Enemy.Remove();
        directorHorse.Play();
    }

    private void Stopped(PlayableDirector director)
    {
        if (!skipped)
        {
            Singleton<GameManager>.Instance.Enemy.Create(EnemyKind.Park, LocationType.Park);
            Singleton<GameManager>.Instance.Player.MoveToObject(cameraHorse.gameObject);
            Singleton<GameManager>.Instance.Player.SetActive(true);
            EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, false);
        }
        MessageManager.Instance.ShowMessageWithDuration("Hints/HintKnewCode");
        skipped = false;
    }

    private void Skip()
    {
        skipped = true;
        // Setting time to the asset's duration moves the timeline to its end.
        directorHorse.time = directorHorse.playableAsset.duration;
        Singleton<GameManager>.Instance.Enemy.Create(EnemyKind.Park, LocationType.Park);
        Singleton<GameManager>.Instance.Player.MoveToObject(cameraHorse.gameObject);
        Singleton<GameManager>.Instance.Player.SetActive(true);
        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, false);
        skip.gameObject.SetActive(false);
    }
}
