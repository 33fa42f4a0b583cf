/*
 * A lever that moves a target object and can trigger the clown-in-cage cutscene. Awake caches the
 * rest and pressed poses, and OnEnable restores the rest pose. Operate toggles the lever, but
 * switching on needs both linked door levers to be on. When the enemy can die, a PlayableDirector
 * cutscene runs instead of the lever animation, and Stopped settles the result once it ends. The
 * isReady flag blocks input while a coroutine animates.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Playables;

public class ArenaLeverArm : MonoBehaviour, IOperable, IInteractable
{
    Quaternion startRot;

    Quaternion endRot;

    private float changeDuration = 1.5f;
    private float pressDuration = 0.35f;
    private float leverChangeDuration = 1.5f;

    /// <summary>
    /// Tilt in degrees applied about the lever's own z axis to get the pressed rotation.
    /// </summary>
    private float angle = -75;

    public string soundDown;
    public string soundUp;

    /// <summary>
    /// False while TurningOn or TurningOff runs, so Operate ignores repeated presses until the
    /// animation ends.
    /// </summary>
    private bool isReady = true;

    public PlayableDirector director;

    public GameObject clownInCage;

    public ArenaLeverArm doorCage1;
    public ArenaLeverArm doorCage2;

    public Transform target;

    Vector3 startPos;
    Vector3 endPos;

    public float distance;

    private bool turnedOn = false;

    public bool TurnedOn => turnedOn;

    private void Awake()
    {
        startRot = transform.rotation;
        // Multiplying on the right rotates in local space. endPos lies distance units straight
        // below the target's starting position.
        endRot = transform.rotation * Quaternion.Euler(Vector3.forward * angle);
        startPos = target.position;
        endPos = target.position + Vector3.down * distance;

        if (director != null)
        {
            // Subscribes once in Awake, so Stopped runs every time this director's timeline stops.
            director.stopped += Stopped;
        }
    }

    /// <summary>
    /// A re-enabled lever starts up, off and usable, whatever state it was left in.
    /// </summary>
    private void OnEnable()
    {
        transform.rotation = startRot;
        target.position = startPos;
        turnedOn = false;
        isReady = true;
    }

    public void Operate()
    {
        if (!isReady)
        {
            return;
        }
        if (TurnedOn)
        {
            TurnOff();
            turnedOn = false;
            Debug.Log("Отжал рычаг");
        }
        else
        {
            // An unassigned door lever counts as satisfied, so a lever with no doors turns on
            // freely.
            if (doorCage1 == null || doorCage1.TurnedOn)
            {
                if (doorCage2 == null || doorCage2.TurnedOn)
                {
                    Debug.Log("Нажал рычаг");
                    // On this path the lever does not animate. Stopped later snaps the rotation to
                    // endRot and applies the kill rewards.
                    if (GameManager.Instance.Enemy.GetEnemy().canDead && director != null)
                    {
                        GameManager.Instance.Enemy.Remove();
                        GameManager.Instance.Player.SetActiveOnlyCamera(false);
                        clownInCage.SetActive(true);
                        director.Play();
                    }
                    else
                    {
                        TurnOn();
                    }
                    // Set in both branches, so the cutscene path also leaves the lever marked on.
                    turnedOn = true;
                }
            }
        }
    }

    public void TurnOn()
    {
        StartCoroutine(TurningOn());
        GameManager.Instance.Audio.Play("LeverDown", gameObject);
    }

    IEnumerator TurningOn()
    {
        isReady = false;
        float t = 0;
        GameManager.Instance.Audio.Play(soundDown, target.gameObject);
        while (t < changeDuration)
        {
            transform.rotation = Quaternion.Slerp(startRot, endRot, t / changeDuration);
            // Vector3.Slerp clamps t to 1, so the target finishes its 0.35 s press while the arm
            // keeps rotating for 1.5 s.
            target.position = Vector3.Slerp(startPos, endPos, t / pressDuration);
            t += Time.deltaTime;
            yield return null;
        }

        transform.rotation = endRot;
        isReady = true;

        // Carving the NavMesh around the lowered target happens only while the enemy can die, and
        // TurningOff always clears it.
        if (GameManager.Instance.Enemy.GetEnemy().canDead)
        {
            target.GetComponent<NavMeshObstacle>().carving = true;
        }
    }

    public void TurnOff()
    {
        StartCoroutine(TurningOff());
        GameManager.Instance.Audio.Play("LeverUp", gameObject);
    }

    IEnumerator TurningOff()
    {
        isReady = false;
        float t = 0;
        GameManager.Instance.Audio.Play(soundUp, target.gameObject);
        while (t < changeDuration)
        {
            transform.rotation = Quaternion.Slerp(endRot, startRot, t / changeDuration);
            target.position = Vector3.Slerp(endPos, startPos, t / leverChangeDuration);
            t += Time.deltaTime;
            yield return null;
        }

        transform.rotation = startRot;
        isReady = true;
        target.GetComponent<NavMeshObstacle>().carving = false;
    }

    /// <summary>
    /// Runs when the timeline stops. It returns full player control, hides the caged clown, records
    /// the kill, grants a life and sends the DIES event.
    /// </summary>
    void Stopped (PlayableDirector dir)
    {
        GameManager.Instance.Player.SetActiveOnlyCamera(true);
        transform.rotation = endRot;
        clownInCage.SetActive(false);
        ProgressManager.Instance.PlayerInfo.KilledClown = true;
        ProgressManager.Instance.PlayerInfo.Lives++;
        EventManager.Instance.SendEvent(EventNames.Player.DIES);
        // Restores the 0.02 s physics step that BattleController.StartBattle lowers to 0.01 s.
        Time.fixedDeltaTime = 0.02f;
    }
}
