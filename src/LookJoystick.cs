/*
 * Supplies the on-screen joystick's drag delta as the look delta.
 */
using UnityEngine;

public class LookJoystick : LookBase
{
    public JoystickLook joystickLook;

    protected override Vector2 GetDeltaRotation()
    {
        return joystickLook.Delta;
    }
}
