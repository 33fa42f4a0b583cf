/*
 * Reads the walk joystick's horizontal and vertical axes as the sideways and forward movement.
 */
using UnityEngine;

public class WalkJoystick : WalkBase
{
    public JoystickWalk joystickWalk;

    protected override Vector2 GetDeltaMovement()
    {
        float deltaX = joystickWalk.Horizontal;
        float deltaZ = joystickWalk.Vertical;

        return new Vector2(deltaX, deltaZ);
    }
}
