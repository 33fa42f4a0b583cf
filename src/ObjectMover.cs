/*
 * Sets an object's world position directly, or keeps its offset from one reference object while
 * placing it relative to another.
 */
using UnityEngine;

public static class ObjectMover
{
    public static void Move(GameObject obj, Vector3 position)
    {
        obj.transform.position = position;
    }

    public static void Move(GameObject obj, GameObject from, GameObject to)
    {
        Move(obj, from, to, Vector3.one);
    }

    public static void Move(GameObject obj, GameObject from, GameObject to, Vector3 scale)
    {
        var offset = obj.transform.position - from.transform.position;
        // For example, obj at (5,0,0), from at (4,0,0), to at (10,0,0) and scale (2,1,1) give
        // offset (1,0,0), scaled to (2,0,0), so obj lands at (12,0,0).
        Move(obj, to.transform.position + Vector3.Scale(offset, scale));
    }

    public static void LocalMove(GameObject obj, GameObject from, GameObject to)
    {
        Move(obj, to.transform.TransformPoint(from.transform.InverseTransformPoint(obj.transform.position)));
    }
}
