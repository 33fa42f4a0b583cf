/*
 * Holds a sphere radius for other code to read; it has no behaviour of its own.
 */
using UnityEngine;

public class SoundSphere : MonoBehaviour
{
    public float sphereRadius;
}
