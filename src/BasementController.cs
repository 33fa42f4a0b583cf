/*
 * Static flags recording whether the player and enemy are in the basement.
 */
using UnityEngine;

public class BasementController : MonoBehaviour
{
    public static bool playerInBasement = false;
    public static bool enemyInBasement = false;
}
