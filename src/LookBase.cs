/*
 * Each frame reads a rotation delta from the subclass, scales it by sensitivity and sends it, with
 * the vertical limits, as a ROTATION event.
 */
using UnityEngine;

public abstract class LookBase : MonoBehaviour
{
    public float minimumVert = -75.0f;
    public float maximumVert = 65.0f;

    float _rotationX = 0F;
    float _rotationY = 0F;

    Vector2 _delta;

    protected bool IsQuitting;

    protected abstract Vector2 GetDeltaRotation();

    void Update()
    {
        Vector2 delta = GetDeltaRotation();

        // Nothing is sent while the delta equals last frame's. A steady nonzero delta is sent
        // once, and zero is sent only when the delta changes to it.
        if (_delta == delta)
        {
            return;
        }
        _delta = delta;

        _rotationX = _delta.y * GameSettings.Instance.SensitivityVert;
        _rotationY = _delta.x * GameSettings.Instance.SensitivityHor;
        Vector3 rotation = new Vector3(_rotationX, _rotationY, 0);

        EventManager.Instance.SendEvent(EventNames.Player.ROTATION, new RotationEvent()
        {
            rotation = rotation,
            minimumVert = minimumVert,
            maximumVert= maximumVert
        });
    }
}
