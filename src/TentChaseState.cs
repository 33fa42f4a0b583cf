/*
 * Chases inside the tent. Each update retargets the player's current position at hunting speed,
 * and switches to LightAttackState once the enemy looks at the player within its attack distance.
 */
using UnityEngine;

public class TentChaseState : State<Enemy>
{
    private static TentChaseState instance;

    public static TentChaseState Instanse
    {
        get
        {
            if (instance == null)
            {
                new TentChaseState();
            }

            return instance;
        }
    }

    private TentChaseState()
    {
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    public override void EnterState(Enemy enemy)
    {
        Debug.Log("Враг вошёл в состояние погони в шатре");
        enemy.SetSpeed(enemy.Settings.SpeedHunting);
    }

    public override void UpdateState(Enemy enemy)
    {
        // The destination is refreshed every frame, so the path follows the player's movement.
        enemy.SetDestination(enemy.PlayerPosition);

        // Both conditions are required, and the distance check is inclusive.
        if (enemy.LookingAtPlayer() == true && enemy.DistanceToPlayer <= enemy.AttackDistance)
        {
            enemy.StateMachine.ChangeState(LightAttackState.Instanse);
        }
    }

    public override void ExitState(Enemy enemy)
    {
        Debug.Log("Враг вышел из состояния погони в шатре");
    }
}
