/*
 * Base for door states: it declares IsOpen and provides a Rotate coroutine that turns the door by
 * RotationAngle about its local up axis over 0.5 s, clearing CanUse until the turn ends.
 */
using System.Collections;
using UnityEngine;

public abstract class DoorBase : State<Door>
{
    #region Props

    public abstract bool IsOpen { get; }

    #endregion

    #region Methods

    protected IEnumerator Rotate(Door door)
    {
        door.CanUse = false;
        var from = door.transform.rotation;
        var to = door.transform.rotation * Quaternion.Euler(Vector3.up * door.RotationAngle);

        var elapsed = 0f;
        while (elapsed < _duration)
        {
            elapsed += Time.deltaTime;
            door.transform.rotation = Quaternion.Slerp(from, to, elapsed / _duration);
            yield return null;
        }

        door.CanUse = true;
    }

    private float _duration = 0.5f;

    #endregion
}
