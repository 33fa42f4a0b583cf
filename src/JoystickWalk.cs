/*
 * Turns a UI drag into walk input. The drag offset in screen pixels is clamped to radius and
 * divided by it, so Horizontal and Vertical stay within -1..1, and both return to zero when the
 * drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickWalk : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector2 m_DragStart;

    public float radius = 100f;

    public float Horizontal { get; private set; }
    public float Vertical { get; private set; }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_DragStart = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // With radius 100, a drag 200 right and 0 up clamps to (100, 0), which gives Horizontal 1
        // and Vertical 0.
        Vector3 offset = Vector3.ClampMagnitude(eventData.position - m_DragStart, radius);
        Horizontal = offset.x / radius;
        Vertical = offset.y / radius;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Horizontal = 0;
        Vertical = 0;
    }
}
