/*
 * Event arguments that carry the inventory cell an item event refers to.
 */
using System;

public class ItemEventArgs : EventArgs
{
    public InventoryCell Item { get; }

    public ItemEventArgs(InventoryCell item)
    {
        Item = item;
    }
}
