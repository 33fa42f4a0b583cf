/*
 * Each frame sends the subclass's movement delta as a MOVEMENT event, with the delta's y component
 * becoming deltaZ.
 */
using UnityEngine;

public abstract class WalkBase : MonoBehaviour
{
    protected abstract Vector2 GetDeltaMovement();

    void Update()
    {
        Vector2 delta = GetDeltaMovement();
        EventManager.Instance.SendEvent(EventNames.Player.MOVEMENT, new MovementEvent()
        {
            deltaX = delta.x,
            deltaZ = delta.y
        });
    }
}
