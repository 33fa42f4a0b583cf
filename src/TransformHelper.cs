/*
 * Extension that sets a transform's world Euler angles from three numbers.
 */
using UnityEngine;

public static class TransformHelper
{
    public static void SetEulerAngles(this Transform transform, float x, float y, float z)
    {
        transform.eulerAngles = new Vector3(x, y, z);
    }
}
