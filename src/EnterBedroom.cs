/*
 * Plays the first-time cutscene in which the clown walks into the bedroom while the player hides.
 * Each HIDING event, up to the point where SawClownInBedroom is set, spawns a cutscene enemy at
 * startPoint and starts a coroutine that walks it to endPoint and back while the timeline plays.
 * When the timeline stops, the enemy is removed and the flag is set, so later hides do nothing.
 * Skipping stops the walk and jumps the timeline to its end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class EnterBedroom : MonoBehaviour
{
    private bool isApplicationQuit = false;
    private Enemy enemy;
    private Coroutine coroutine;

    public float animatorSpeed;
    public float clownSpeed;
    public Transform startPoint, endPoint;
    public PlayableDirector director;
    public Button skip;

    private void Start()
    {
        director.stopped += EnterBedroomFirstTime;
        skip.onClick.AddListener(StopCoroutineSkip);
    }

    private void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening(EventNames.Player.HIDING, RunEventWithDelay);
    }

    private void OnDisable()
    {
        if (!isApplicationQuit)
            EventManager.Instance.StopListening(EventNames.Player.HIDING, RunEventWithDelay);
    }

    private void RunEventWithDelay()
    {
        if (ProgressManager.Instance.PlayerInfo.SawClownInBedroom)
        {
            return;
        }

        // Kept in a field because CoroutineWait drives this same enemy.
        enemy = GameManager.Instance.Enemy.CreateForCutscene(startPoint, LocationType.Default);

        coroutine = StartCoroutine(CoroutineWait());
        director.Play();
    }

    private IEnumerator CoroutineWait()
    {
        yield return new WaitForSeconds(1f);

        // Slows the clown to a fixed walk. The speed controller component is disabled before
        // animator.speed is set by hand.
        enemy.SetSpeed(clownSpeed);
        enemy.animator.SetBool("CanRun", false);
        enemy.GetComponent<AnimatorClownSpeedController>().enabled = false;
        enemy.animator.speed = animatorSpeed;

        // Lowers the agent slightly below the nav surface for this walk.
        enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().baseOffset = -0.02f;
        enemy.SetDestination(endPoint.position);

        // Polls once per frame until the enemy reports it has arrived, then pauses 0.5 seconds
        // before sending it back.
        while (!enemy.IsDestination)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        enemy.SetDestination(startPoint.position);
    }

    private void EnterBedroomFirstTime(PlayableDirector playableDirector)
    {
        GameManager.Instance.Enemy.Remove();
        ProgressManager.Instance.PlayerInfo.SawClownInBedroom = true;
        GameManager.Instance.Hint.Done("HideBed");
    }

    private void StopCoroutineSkip()
    {
        // Does nothing if the cutscene has not started yet, because no coroutine exists.
        if (coroutine == null)
            return;

        StopCoroutine(coroutine);

        director.time = director.playableAsset.duration;

        skip.gameObject.SetActive(false);
    }
}
