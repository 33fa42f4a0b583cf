/*
 * Runs an enemy's alert behaviour as a single shared state object used by StateMachine<Enemy>.
 * Each update checks three cases in order: a shelter holding the player, a player who can be seen
 * or heard, and otherwise patrol. In the first case the enemy runs to the shelter and switches to
 * ShelterAttackState on arrival. In the second it chases the player and, in attack range, removes
 * itself and reports the player's death. In the third it picks a random patrol point each time it
 * reaches its destination.
 */
using UnityEngine;

public class AlertState : State<Enemy>
{
    private static AlertState instance;

    /// <summary>
    /// Lazily creates the one instance; the private constructor stores itself in the static field,
    /// so the discarded result of new is still kept.
    /// </summary>
    public static AlertState Instanse
    {
        get
        {
            if (instance == null)
            {
                new AlertState();
            }

            return instance;
        }
    }

    private AlertState()
    {
        // A second construction leaves the first instance in place, so every caller shares one
        // AlertState and it holds no per-enemy data.
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    public override void EnterState(Enemy enemy)
    {
        Debug.Log("Враг вошёл в состояние тревоги");
        enemy.SetSpeed(enemy.Settings.SpeedPatrol);
    }

    public override void UpdateState(Enemy enemy)
    {
        // A known hiding place wins over sight and hearing; the return skips the chase and patrol
        // checks for this frame.
        if (enemy.ShelterWithPlayer != null)
        {
            enemy.SetSpeed(enemy.Settings.SpeedHunting);
            enemy.SetDestination(enemy.ShelterWithPlayer.transform.position);
            if (enemy.IsDestination)
            {
                enemy.StateMachine.ChangeState(ShelterAttackState.Instanse);
            }

            return;
        }

        if (enemy.LookingAtPlayer() || HearsPlayer(enemy))
        {
            enemy.SetSpeed(enemy.Settings.SpeedHunting);
            enemy.SetDestination(enemy.PlayerPosition);
            // Reaching AttackDistance (1.2 by default) kills the player at once; the enemy is
            // destroyed by Remove before DIES is sent, and the return keeps this frame from
            // touching it further.
            if (enemy.DistanceToPlayer <= enemy.AttackDistance)
            {
                GameManager.Instance.Enemy.Remove();
                EventManager.Instance.SendEvent(EventNames.Player.DIES);
            }

            return;
        }

        // Patrol starts only once the agent has arrived, so a path already being followed is not
        // replaced every frame; it expects at least one object tagged PatrolPoint in the scene.
        if (enemy.IsDestination)
        {
            var points = GameObject.FindGameObjectsWithTag("PatrolPoint");
            enemy.SetSpeed(enemy.Settings.SpeedPatrol);
            enemy.SetDestination(points[Random.Range(0, points.Length)].transform.position);
        }
    }

    public override void ExitState(Enemy enemy)
    {
        Debug.Log("Враг вышел из состояния тревоги");
    }

    private bool HearsPlayer(Enemy enemy)
    {
        var player = GameManager.Instance.Player.GetPlayer();
        // A player who is missing, inactive, hidden or moving slower than 0.1 horizontally makes
        // no sound the enemy can hear.
        if (player == null || !player.IsActive || player.IsHidding || player.horizontalSpeed < 0.1f)
        {
            return false;
        }

        var sphere = player.GetComponentInChildren<SoundSphere>();
        // Hearing is a plain distance test: with a sphere radius of 5, a player 4 away is heard
        // and one 6 away is not.
        return sphere != null && sphere.enabled && enemy.DistanceToPlayer <= sphere.sphereRadius;
    }
}
