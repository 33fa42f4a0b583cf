/*
 * Reads the keyboard axes at half speed, or at full speed while Run is held, and hides the centre
 * point while running.
 */
using UnityEngine;

public class WalkKeyboard : WalkBase
{
    bool _isLastRun;

    protected override Vector2 GetDeltaMovement()
    {
        float deltaX = 0;
        float deltaZ = 0;
        float speedMultiplier = 0.5f;

        // The hide event is sent on every running frame. The show event is sent once, on the first
        // frame after Run is released, tracked by _isLastRun. For example, Vertical 1 while
        // walking gives deltaZ 0.5.
        if (Input.GetAxis("Run") != 0)
        {
            speedMultiplier = 1;
            EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_CENTER_POINT, false);
            _isLastRun = true;
        }
        else if (_isLastRun)
        {
            EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_CENTER_POINT, true);
            _isLastRun = false;
        }

        if (Input.GetAxis("Horizontal") != 0)
        {
            deltaX = Input.GetAxis("Horizontal") * speedMultiplier;
        }

        if (Input.GetAxis("Vertical") != 0)
        {
            deltaZ = Input.GetAxis("Vertical") * speedMultiplier;
        }

        return new Vector2(deltaX, deltaZ);
    }
}
