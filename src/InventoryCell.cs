/*
 * Holds one inventory entry copied from item data and, through OnApply, tries to use it on the
 * world object under the mouse. OnApply raycasts from the mouse position. If the hit object lists
 * this item by name and still has a false usedList entry, OnApply asks that object to Operate. On
 * success it stores the object's usedList with ProgressManager and closes the inventory panel.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class InventoryCell
{
    public string name;
    public Sprite image;

    public bool notDropped;
    public bool notShowInInventory;

    public bool reusable;
    public string messageOnDrop;
    public string messageOnPickup;

    public string hintIdPickup;
    public string hintIdDrop;

    /// <summary>
    /// Reach of OnApply's mouse raycast, separate from InteractBase's maxDistanceToInteract.
    /// </summary>
    float _distanceToApply = 1.5f;

    public InventoryCell(ItemData data)
    {
        name = data.name;
        image = data.image;
        notDropped = data.notDropped;
        notShowInInventory = data.notShowInInventory;
        reusable = data.reusable;
        messageOnDrop = data.messageOnDrop;
        messageOnPickup = data.messageOnPickup;
        hintIdPickup = data.hintIdPickup;
        hintIdDrop = data.hintIdDrop;
    }

    /// <summary>
    /// Returns true only when the target's Operate accepts the item. A miss, a hit without
    /// InteractWithInventoryItem, or a usedList with no false entry all return false.
    /// </summary>
    public bool OnApply()
    {
        RaycastHit hit = new RaycastHit();
        Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, _distanceToApply);

        if (hit.collider == null)
        {
            return false;
        }

        InteractWithInventoryItem item = hit.collider.GetComponent<InteractWithInventoryItem>();
        if (item != null)
        {
            // An empty usedList, or one with every entry true, skips straight to returning false.
            if (item.usedList.Any(a => !a))
            {
                foreach (var itemToInteract in item.itemsToInteract)
                {
                    // Names must match exactly. The first matching entry decides the result, and
                    // "Game/CantUse" is shown both when Operate fails and when no entry matches.
                    if (itemToInteract.name == name)
                    {
                        Debug.Log("Предметы подошли");
                        bool isDone = item.Operate(this);
                        if (isDone)
                        {
                            MessageManager.Instance.ShowMessageWithDuration(messageOnDrop);
                            // Stores the object's current usedList in ProgressManager under the
                            // object's name.
                            ProgressManager.Instance.AddInteractableObject(item.name, new ProgressInfo()
                            {
                                UsedList = item.usedList
                            });

                            EventManager.Instance.SendEvent(EventNames.UIEvents.HIDE_INVENTORY_PANEL);
                            return isDone;
                        }
                        else
                        {
                            MessageManager.Instance.ShowMessageWithDuration("Game/CantUse");
                            return isDone;
                        }                        
                    }
                }
                MessageManager.Instance.ShowMessageWithDuration("Game/CantUse");
            }
        }

        return false;
    }
}
