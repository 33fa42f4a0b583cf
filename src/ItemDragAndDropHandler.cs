/*
 * Lets an inventory slot's image be dragged: while dragging it follows the pointer under the HUD.
 * On release it snaps back and its item is applied to whatever lies under the mouse. A successful
 * drop of a droppable item removes it from the inventory.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemDragAndDropHandler : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    Transform _dragParent;
    Transform _prevParent;
    Vector3 _prevPosition;

    InventoryCell _item;

    public bool IsDragable => InventoryItem != null;
    public InventoryCell InventoryItem { get => _item; private set => _item = value; }

    void Start()
    {
        _dragParent = GameObject.Find("HUD").transform;
    }

    public void SetInventoryItem(InventoryCell item)
    {
        InventoryItem = item;
        Image image = GetComponent<Image>();
        image.sprite = item == null ? null : item.image;
        // An empty slot gets zero opacity and is not draggable.
        image.SetOpacity(IsDragable ? 0.8f : 0);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsDragable)
        {
            return;
        }

        _prevPosition = transform.localPosition;
        _prevParent = transform.parent;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!IsDragable)
        {
            return;
        }

        transform.position = eventData.position;
        transform.SetParent(_dragParent);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsDragable)
        {
            return;
        }

        // Parent and position are restored before applying, so the slot returns whether or not the
        // drop succeeds.
        transform.SetParent(_prevParent);
        transform.localPosition = _prevPosition;

        // Items marked notDropped stay in the inventory even after a successful apply.
        if (InventoryItem.OnApply() && !InventoryItem.notDropped)
        {
            if (!string.IsNullOrEmpty(InventoryItem.hintIdDrop))
            {
                GameManager.Instance.Hint.Done(InventoryItem.hintIdDrop);
            }

            GameManager.Instance.Inventory.RemoveItem(InventoryItem);
        }
    }
}
