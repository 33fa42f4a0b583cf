/*
 * Look input payload; PlayerManager forwards the rotation and its vertical limits to
 * Player.Rotate.
 */
using UnityEngine;

public class RotationEvent
{
    public Vector3 rotation;
    public float minimumVert;
    public float maximumVert;
}
