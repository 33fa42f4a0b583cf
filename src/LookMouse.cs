/*
 * Uses the mouse axes as the look delta, but returns zero while the last cursor event reported the
 * cursor visible.
 */
using UnityEngine;

public class LookMouse : LookBase
{
    bool _cursorVisible;

    void OnApplicationQuit()
    {
        IsQuitting = true;
    }

    void OnEnable()
    {
        // Both cursor events write the same flag, so whichever event arrived last decides.
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_MOUSE_CURSOR, OnVisibleCursor);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_GAME_CURSOR, OnVisibleCursor);
    }

    void OnDisable()
    {
        // Skips unsubscribing once OnApplicationQuit has set IsQuitting.
        if (!IsQuitting)
        {
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_MOUSE_CURSOR, OnVisibleCursor);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_GAME_CURSOR, OnVisibleCursor);
        }
    }

    void OnVisibleCursor(bool isVisible)
    {
        _cursorVisible = isVisible;
    }

    protected override Vector2 GetDeltaRotation()
    {
        if (_cursorVisible)
        {
            return Vector2.zero;
        }

        float rotateX = Input.GetAxis("Mouse X");
        float rotateY = Input.GetAxis("Mouse Y");

        return new Vector2(rotateX, rotateY);
    }
}
