/*
 * Trigger volume that lets enemies use a linked Door. While an enemy inside faces the trigger and
 * the door is shut, it stops the enemy, operates the door for it and schedules the enemy's
 * movement to resume after 0.5. When an enemy leaves while the door is open, it closes the door. A
 * key sound plays whenever the door is locked.
 */
using UnityEngine;

public class TriggerDoor : MonoBehaviour
{
    public Door door;

    private void OnTriggerStay(Collider other)
    {
        var enemy = other.GetComponent<Enemy>();
        if (enemy != null)
        {
            var enemyForward = enemy.transform.forward;
            var toOther = transform.position - enemy.Position;
            var flattenToOther = new Vector3(toOther.x, 0f, toOther.z);
            // A dot product of at least 0.9 means the flattened direction to the trigger lies
            // within about 26 degrees of the enemy's facing.
            if (Vector3.Dot(flattenToOther.normalized, enemyForward.normalized) >= 0.9 &&
                !door.IsOpen)
            {
                SetEnemyMovement(enemy, false);
                if (door.Locked)
                    Singleton<GameManager>.Instance.Audio.Play("UseKey", enemy.gameObject, false);
                door.Operate(enemy);
                this.Invoke(() => { SetEnemyMovement(enemy, true);}, 0.5f);
            }
        }
    }

    private void SetEnemyMovement(Enemy enemy, bool isMoving)
    {
        enemy.IsStopped = !isMoving;
    }

    private void OnTriggerExit(Collider other)
    {
        var enemy = other.GetComponent<Enemy>();
        if (enemy != null)
        {
            if (!door.IsOpen)
                return;

            if (door.Locked)
                Singleton<GameManager>.Instance.Audio.Play("UseKey", enemy.gameObject, false);
            door.Operate(enemy);
        }
    }
}
