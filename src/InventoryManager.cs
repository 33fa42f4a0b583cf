/*
 * Keeps the player's inventory as a list on a ScriptableObject asset. Single-item changes raise
 * ItemAdded or ItemRemoved with the cell as sender, while Clear and LoadProgress replace the whole
 * list and broadcast UPDATE_INVENTORY through EventManager instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Attributes;
using UnityEngine;
using UnityEngine.Analytics;

[CreateAssetMenu(fileName = "InventoryManager", menuName = "Managers/Inventory manager")]
public class InventoryManager : ScriptableObject
{
    public ItemData[] allInventory;

    [SerializeField] [ReadOnly] private List<InventoryCell> _listItem = new List<InventoryCell>();

    public List<InventoryCell> Items
    {
        get => _listItem;
        private set => _listItem = value;
    }

    public event EventHandler<ItemEventArgs> ItemAdded;

    public event EventHandler<ItemEventArgs> ItemRemoved;

    public void AddItem(InventoryCell item)
    {
        Items.Add(item);
        ItemAdded?.Invoke(item, new ItemEventArgs(item));
        // Each pickup is also reported as a TakeItem analytics event carrying the item's name.
        Analytics.CustomEvent("TakeItem", new Dictionary<string, object>
        {
            {"name", item.name},
        });
    }

    public void RemoveItem(InventoryCell item)
    {
        Items.Remove(item);
        // Raised even when the item was not in the list.
        ItemRemoved?.Invoke(item, new ItemEventArgs(item));
    }

    public void Clear()
    {
        Items = new List<InventoryCell>();
        EventManager.Instance.SendEvent(EventNames.UIEvents.UPDATE_INVENTORY);
    }

    public void LoadProgress(List<string> progressItems)
    {
        Items = new List<InventoryCell>();
        foreach (var item in progressItems)
        {
            // Each saved name must match exactly one ItemData name or Single throws; a name saved
            // twice yields two cells.
            var data = allInventory.Single(e => e.name == item);
            Items.Add(new InventoryCell(data));
        }

        EventManager.Instance.SendEvent(EventNames.UIEvents.UPDATE_INVENTORY);
    }
}
