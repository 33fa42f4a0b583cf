/*
 * Raises onSwipe for the inventory arrow either on a click or on a drag that moves far enough up
 * or down. OnBeginDrag stores the pointer's start, and OnEndDrag compares the vertical distance
 * with minSwipe before raising the event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryButton : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector2 m_DragStart;

    /// <summary>
    /// Minimum vertical travel, in screen units, for a drag to count as a swipe.
    /// </summary>
    public float minSwipe = 30f;

    public event Action onSwipe;

    private void Start()
    {
        // A plain click raises the same event as a swipe.
        GetComponent<Button>().onClick.AddListener(() => onSwipe?.Invoke());
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_DragStart = eventData.position;
    }

    /// <summary>
    /// Implements IDragHandler with no action; only the start and end positions matter.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Only vertical travel counts, in either direction: a drag from y 100 to y 135 gives 35,
        // which reaches 30 and fires, while a purely sideways drag never does.
        if (Mathf.Abs(eventData.position.y - m_DragStart.y) >= minSwipe)
        {
            onSwipe?.Invoke();
        }
    }
}
