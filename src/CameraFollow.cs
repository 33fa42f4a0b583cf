/*
 * Each frame places this object at cameraPoint, shifted by the head's current offset from the
 * player.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform head;

    public Transform cameraPoint;
    public Transform player;

    public Vector3 headPosition;

    public Vector3 delta;

    private void Update()
    {
        headPosition = head.position;
        delta = head.position - player.position;
        transform.position = cameraPoint.position + delta;
    }
}
