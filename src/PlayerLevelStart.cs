/*
 * Scene marker naming a start point and whether arrival is crouched.
 */
using UnityEngine;

public class PlayerLevelStart : MonoBehaviour
{
    public PlayerStartPoint startPoint;
    public bool isSitting;
}
