/*
 * Marks the enemy's head with no logic: Enemy takes this child's position as its eyes, and
 * GameWorld puts it on the Head object, which is tagged ClownScream.
 */
using UnityEngine;

public class EnemyLook : MonoBehaviour
{
}
