/*
 * Drives an enemy's sprint at the player. Entering boosts the enemy's settings and sets speed 12;
 * the first update picks a target and starts the run, and half a second later a per-frame
 * coroutine keeps re-aiming the enemy. The coroutine deals one hit when the player is within 1
 * unit, taking a tent life and sending either a death event or a tent-attack event with a
 * knockback. Exiting stops the sprint animation and every coroutine on the enemy.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class DarknessAttackState : State<Enemy>
{
    /// <summary>
    /// Single shared instance, so every enemy in this state shares canStart and wasAttack.
    /// </summary>
    private static DarknessAttackState instance;
    private bool canStart;
    /// <summary>
    /// Limits damage to one hit per run; StartDarkScene resets it to false.
    /// </summary>
    private bool wasAttack;

    /// <summary>
    /// Creates the instance on first access; the constructor stores itself in instance.
    /// </summary>
    public static DarknessAttackState Instanse
    {
        get
        {
            if (instance == null)
            {
                new DarknessAttackState();
            }

            return instance;
        }
    }

    /// <summary>
    /// Private so only the getter constructs it; if an instance already exists, the new object is
    /// not stored.
    /// </summary>
    private DarknessAttackState()
    {
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    public override void EnterState(Enemy enemy)
    {
        Debug.Log("Враг вошёл в состояние атаки в темноте");
        // Cleared on entry so the next UpdateState launches the run exactly once.
        canStart = false;
        enemy.SetSettings(new LookBoostEnemySettings(enemy.Settings));
        enemy.SetSpeed(12f);
    }

    public override void UpdateState(Enemy enemy)
    {
        // After the first update following EnterState, every later update returns here.
        if (canStart == true)
        {
            return;
        }

        canStart = true;
        StartDarkScene(enemy);
    }

    public override void ExitState(Enemy enemy)
    {
        Debug.Log("Враг вышел из состояния атаки в темноте");
        enemy.animator.SetBool("Sprint", false);
        // StopAllCoroutines ends the chase loop and any knockback still running on this enemy,
        // along with any other coroutine on that component.
        enemy.StopAllCoroutines();
    }

    private void StartDarkScene(Enemy enemy)
    {
        wasAttack = false;
        enemy.animator.SetBool("Sprint", true);
        RunToPlayer(enemy);
        // The chase loop starts 0.5 s after the first destination is set.
        Scheduler.Invoke(enemy, () => enemy.StartCoroutine(IEReRuntoPlayer(enemy)), 0.5f);
    }

    private void RunToPlayer(Enemy enemy)
    {
        // Both ends are raised 1.5 units on y. RaycastAll without a length keeps going past the
        // player, so a "Spears" collider behind the player can also be chosen.
        Vector3 rayPosition = new Vector3(enemy.Position.x, enemy.Position.y + 1.5f, enemy.Position.z);
        Vector3 playerPosition = new Vector3(enemy.PlayerPosition.x, enemy.PlayerPosition.y + 1.5f, enemy.PlayerPosition.z);
        // If no hit has the tag, FirstOrDefault returns a default RaycastHit whose collider is
        // null, which the next line checks.
        RaycastHit raycastData = Physics.RaycastAll(rayPosition, playerPosition - rayPosition)
            .FirstOrDefault(hit => hit.collider.tag == "Spears");

        enemy.SetDestination(raycastData.collider != null ? raycastData.point : enemy.PlayerPosition);
    }

    private IEnumerator IEReRuntoPlayer(Enemy enemy)
    {
        // Latches once the player is within 10 units, after which the target is no longer updated.
        // Example: distance 12 re-aims, 9 latches, and a later 15 still does not re-aim.
        bool lateInCaravan = false;

        GameManager.Instance.Audio.Play("ScreamLong", GameObject.FindWithTag("ClownScream"));

        while (enemy.IsDestination == false)
        {
            if (enemy.DistanceToPlayer <= 1f && wasAttack == false)
            {
                wasAttack = true;

                PlayerProgress playerProgress = ProgressManager.Instance.PlayerInfo;

                playerProgress.TentLives--;

                // Lives go below zero only on the hit after the last life. Example: 1 becomes 0
                // and sends TENT_ATTACK; 0 becomes -1 and sends DIES.
                if (ProgressManager.Instance.PlayerInfo.TentLives < 0)
                {
                    EventManager.Instance.SendEvent(EventNames.Player.DIES);
                }
                else
                {
                    EventManager.Instance.SendEvent(EventNames.Player.TENT_ATTACK);
                    enemy.StartCoroutine(IEKickBack(enemy.PlayerDirection));
                }
            }

            if (enemy.DistanceToPlayer > 10f && lateInCaravan == false)
            {
                RunToPlayer(enemy);
            }
            else
            {
                lateInCaravan = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Each frame moves the player along dir, scaled by the fraction of 0.2 s elapsed, so the push
    /// grows frame by frame and the total depends on frame rate. At 60 fps, fractions 0/12 through
    /// 11/12 sum to about 5.5 × dir.
    /// </summary>
    private IEnumerator IEKickBack(Vector3 dir)
    {
        CharacterController characterController = GameManager.Instance.Player.GetPlayer().GetComponent<CharacterController>();

        float kickBackDuration = 0.2f;
        float currentTime = 0f;

        while (currentTime < kickBackDuration)
        {
            characterController.Move(dir * currentTime / kickBackDuration);
            currentTime += Time.deltaTime;
            yield return null;
        }
    }
}
