/*
 * Attaches a PlayerStartPoint, in its SavePoint field, to a scene object for other code to read.
 */
using UnityEngine;

public class SaveAutomat : MonoBehaviour
{
    public PlayerStartPoint SavePoint;
}
