/*
 * Exposes the latest pointer drag delta as Delta for joystick look input and resets it to zero
 * when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickLook : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Vector2 Delta { get; set; } = Vector2.zero;

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.dragging)
        {
            Delta = eventData.delta;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Delta = Vector2.zero;
    }
}
