/*
 * Runs the final battle's intro cutscene and then hands control to BattleController. Picking up
 * the ChainTent item or the START_FINAL_BATTLE event calls StartBattle, which runs BattleBegins
 * alongside the PlayableDirector timeline. When the director stops, FinishCutscene restores the
 * player view, removes the cutscene enemy and starts the fight. Skip jumps the timeline to its end
 * and applies the end state at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class FinalBattle : MonoBehaviour
{
    private bool isApplicationQuit;
    private GameObject _enemyAlive;
    private Coroutine coroutine;
    private bool skipped;
    public GameObject pedestal;
    public PlayableDirector director;
    public Button skip;

    public GameObject spikes;
    public float spikesDuration = 5f;
    public float spikesDistance = 2f;

    public GameObject projector;
    public CameraShake cameraShake;
    public GameObject blackScreen;

    public GameObject tentBright;
    public GameObject tentDark;

    public GameObject door;

    public GameObject chain;

    public BattleController battleController;

    private void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, GetChain);
        EventManager.Instance.StartListening(EventNames.Game.START_FINAL_BATTLE, StartBattle);
    }

    private void OnDisable()
    {
        // OnApplicationQuit runs before OnDisable during shutdown, so this flag makes quitting
        // skip the unsubscribe calls on EventManager.
        if (!isApplicationQuit)
        {
            EventManager.Instance.StopListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, GetChain);
            EventManager.Instance.StopListening(EventNames.Game.START_FINAL_BATTLE, StartBattle);
        }
    }

    void StartBattle()
    {
        // The battle starts only while the chain object is inactive; calls made while it is active
        // do nothing.
        if (chain.activeSelf == false)
        {
            GameManager.Instance.Player.SetActiveOnlyCamera(false);
            ProgressManager.Instance.PlayerInfo.FinalBattleStart = true;
            // The handle is kept so that Skip can stop this sequence.
            coroutine = StartCoroutine(BattleBegins());
        }
    }

    void Start()
    {
        director.stopped += DirectorOnStopped;
        skip.onClick.AddListener(Skip);
    }

    private void GetChain(InventoryCell inventoryCell)
    {
        if (inventoryCell.name == "ChainTent")
        {
            Debug.Log("Поднял цепь");
            StartBattle();
        }
    }

    /// <summary>
    /// Timeline from the start: lights go out and the enemy appears at 4 s, the projector comes on
    /// at 7 s, the scream comes at 17 s, and the camera shakes at 18 s for 1.4 s.
    /// </summary>
    IEnumerator BattleBegins()
    {
        GameManager.Instance.Music.Play("FightIntro", false);
        door.GetComponent<Door>().ResetState();
        director.Play();

        // Started as its own coroutine, so stopping the handle in Skip does not stop the spikes
        // from rising.
        StartCoroutine(RaiseSpikes());

        yield return new WaitForSeconds(4f);

        GameManager.Instance.Audio.Play("ProjectorsOff", gameObject, false);
        tentBright.SetActive(false);
        tentDark.SetActive(true);
        ShowEnemy();
        blackScreen.SetActive(true);
        pedestal.SetActive(false);

        yield return new WaitForSeconds(3f);

        GameManager.Instance.Audio.Play("ProjectorsOn", gameObject, false);
        projector.SetActive(true);

        yield return new WaitForSeconds(10f);

        GameManager.Instance.Enemy.Scream();
        yield return new WaitForSeconds(1f);
        cameraShake.ShakeCamera(0.07f, 1.4f);

        yield return new WaitForSeconds(1.4f);
    }

    IEnumerator RaiseSpikes()
    {
        Debug.Log("Поднимаю колья");
        float lerpTime = 0f;
        Vector3 startPos = spikes.transform.position;
        GameManager.Instance.Audio.Play("FenceUp", spikes, false);
        // With a spikesDuration of 5 and a spikesDistance of 2, the spikes are 1 unit up at 2.5 s.
        // The last frame stops short of t = 1, so the assignment after the loop sets the final top
        // position.
        while (lerpTime < spikesDuration)
        {
            spikes.transform.position = Vector3.Lerp(startPos, startPos + Vector3.up * spikesDistance,
                lerpTime / spikesDuration);
            lerpTime += Time.deltaTime;
            
            yield return null;
        }
        spikes.transform.position = startPos + Vector3.up * spikesDistance;
    }

    private void ShowEnemy()
    {
        GameManager.Instance.Enemy.CreateForCutscene(EnemyKind.Tent, LocationType.Tent);
        _enemyAlive = GameManager.Instance.Enemy.GetEnemy().gameObject;
        _enemyAlive.GetComponentInChildren<SkinnedMeshRenderer>().lightProbeUsage = LightProbeUsage.Off;
    }

    private void DirectorOnStopped(PlayableDirector obj)
    {
        StartCoroutine(FinishCutscene());
    }

    IEnumerator FinishCutscene()
    {
        Debug.Log("Завершил катсцену");
        // Skip already turned the player toward the enemy and enabled the camera, so this step
        // runs only when the timeline played out.
        if (skipped == false)
        {
            GameManager.Instance.Player.RotateOnClown(_enemyAlive.GetComponent<Enemy>(), 0f);
            GameManager.Instance.Player.SetActiveOnlyCamera(true);
        }

        blackScreen.SetActive(false);

        yield return new WaitForSeconds(1f);

        GameManager.Instance.Audio.Play("ProjectorsOff", gameObject, false);
        projector.SetActive(false);

        GameManager.Instance.Enemy.Remove();
        GameManager.Instance.Music.Play("Fight", false);
        battleController.StartBattle();
        skipped = false;
    }

    private void Skip()
    {
        skipped = true;
        director.time = director.playableAsset.duration;

        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        
        tentBright.SetActive(false);
        tentDark.SetActive(true);
        projector.SetActive(true);
        // A skip before the 4 s point comes before ShowEnemy has run, so the enemy is created here
        // to give RotateOnClown a target.
        if (_enemyAlive == null)
        {
            ShowEnemy();
        }
        
        GameManager.Instance.Player.RotateOnClown(_enemyAlive.GetComponent<Enemy>(), 0f);
        GameManager.Instance.Player.SetActiveOnlyCamera(true);
        skip.gameObject.SetActive(false);
    }
}
