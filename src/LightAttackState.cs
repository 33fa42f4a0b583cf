/*
 * Close-range attack in the light. The first update after entering locks player control, disables
 * the enemy's agent, faces the enemy at the player and turns the player toward the enemy. 0.2 s
 * later the hand attack plays and one tent life is removed; 0.9 s after that the outcome is
 * resolved. Outside editor mode, fewer than zero lives sends a death event; otherwise the player
 * is reactivated, unlocked and sent a tent-attack event. In editor mode, running out of lives
 * recreates the player and returns the enemy to AlertState.
 */
using UnityEngine;

public class LightAttackState : State<Enemy>
{
    private static LightAttackState instance;
    /// <summary>
    /// Makes UpdateState act once per entry; shared by all enemies through the single instance.
    /// </summary>
    private bool canStart;

    public static LightAttackState Instanse
    {
        get
        {
            if (instance == null)
            {
                new LightAttackState();
            }

            return instance;
        }
    }

    private LightAttackState()
    {
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    public override void EnterState(Enemy enemy)
    {
        Debug.Log("Враг вошёл в состояние атаки при свете");
        canStart = false;
    }

    public override void UpdateState(Enemy enemy)
    {
        if (canStart == true)
        {
            return;
        }

        canStart = true;

        // Control stays locked until EndOfAttack sends the unlock, about 1.1 s later (0.2 + 0.9).
        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, true);
        enemy.SetAgentActive(false);

        enemy.transform.LookAt(enemy.PlayerPosition);
        GameManager.Instance.Player.RotateOnClown(enemy, 0.3f);

        Scheduler.Invoke(enemy, () => StartAttack(enemy), 0.2f);
    }

    public override void ExitState(Enemy enemy)
    {
        Debug.Log("Враг вышел из состояния атаки при свете");
    }

    private void StartAttack(Enemy enemy)
    {
        enemy.animator.SetBool("HandAttack", true);

        GameManager.Instance.Sound.Play("HitDrama");
        GameManager.Instance.Audio.Play("Scream1", GameObject.FindWithTag("ClownScream"));

        PlayerProgress playerProgress = ProgressManager.Instance.PlayerInfo;

        // The decrement comes before the check in EndOfAttack. Example: 0 becomes -1, leading to
        // death, or to the reset in editor mode.
        playerProgress.TentLives--;

        Scheduler.Invoke(enemy, () => EndOfAttack(enemy), 0.9f);
    }

    private void EndOfAttack(Enemy enemy)
    {
        if (GameManager.Instance.editorMode == true)
        {
            if (ProgressManager.Instance.PlayerInfo.TentLives < 0)
            {
                // Editor reset: recreate the player at the test point, re-enable the agent, clear
                // the shelter, stop the animation and switch to AlertState.
                GameManager.Instance.Player.Create(PlayerStartPoint.Test);
                enemy.SetAgentActive(true);
                enemy.ShelterWithPlayer = null;
                enemy.animator.SetBool("HandAttack", false);
                enemy.StateMachine.ChangeState(AlertState.Instanse);
            }
            else
            {
                // With lives left, editor mode sends the same three events as the normal path
                // below.
                EventManager.Instance.SendEvent(EventNames.Player.ACTIVE, true);
                EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, false);
                EventManager.Instance.SendEvent(EventNames.Player.TENT_ATTACK);
            }

            return;
        }

        if (ProgressManager.Instance.PlayerInfo.TentLives < 0)
        {
            EventManager.Instance.SendEvent(EventNames.Player.DIES);
            return;
        }

        EventManager.Instance.SendEvent(EventNames.Player.ACTIVE, true);
        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, false);
        EventManager.Instance.SendEvent(EventNames.Player.TENT_ATTACK);
    }
}
