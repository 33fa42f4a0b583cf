/*
 * Tracks the enemy inside a trigger zone. Entering marks the enemy as killable, and leaving clears
 * that and stops this component's coroutines. While the enemy stays in the zone and both lever
 * arms are on, one coroutine repeatedly halts the enemy and makes it scream.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCanDead : MonoBehaviour {
    private bool _playerIsTriggered;
    private bool _enemyIsTriggered;

    public float stopTime = 1.5f;

    public ArenaLeverArm door1;
    public ArenaLeverArm door2;

    private void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Enemy")
        {
            GameManager.Instance.Enemy.GetEnemy().canDead = true;
            _playerIsTriggered = false;
            // Entering clears both flags, so a later stay with both levers on can start a fresh
            // stop cycle.
            _enemyIsTriggered = false;
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if(col.tag == "Enemy")
        {
            if(door1.TurnedOn && door2.TurnedOn)
            {
                // Stay runs on every physics step, so this flag keeps it from starting more than
                // one coroutine. Turning either lever off clears the flag, and the loop in
                // EnemyStops then ends at its next check.
                if(!_enemyIsTriggered)
                {
                    _enemyIsTriggered = true;
                    StartCoroutine(EnemyStops());
                }
            }
            else
            {
                _enemyIsTriggered = false;
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if(col.tag == "Enemy")
        {
            GameManager.Instance.Enemy.GetEnemy().canDead = false;
            // Ends any running stop cycle when the enemy leaves, including one paused in a wait.
            StopAllCoroutines();
        }
    }

    private IEnumerator EnemyThinks()
    {
        Enemy enemy = GameManager.Instance.Enemy.GetEnemy();
        enemy.SetAgentActive(false);
            
        yield return new WaitForSeconds(stopTime);

        enemy.SetAgentActive(true);
    }

    private IEnumerator EnemyStops()
    {
        Enemy enemy = GameManager.Instance.Enemy.GetEnemy();
        // Example: after 2 s the enemy halts and screams for 3 s, then moves for 8 s. Each cycle
        // is 11 s and repeats until a lever is off or KilledClown is set.
        yield return new WaitForSeconds(2);
        while(_enemyIsTriggered && !ProgressManager.Instance.PlayerInfo.KilledClown)
        {
            enemy.SetAgentActive(false);
            GameManager.Instance.Enemy.Scream();
            yield return new WaitForSeconds(3);
            enemy.SetAgentActive(true);
            yield return new WaitForSeconds(8);
        }
    }
}
