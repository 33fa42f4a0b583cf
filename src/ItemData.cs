/*
 * Inventory item asset holding an icon, drop and pickup flags, messages and hint ids; it is data
 * only, with no logic.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Inventory/Item")]
public class ItemData : ScriptableObject
{
    public Sprite image;
    public bool notDropped;
    public bool notShowInInventory;
    public bool reusable;
    public string messageOnDrop;
    public string messageOnPickup;
    public string hintIdPickup;
    public string hintIdDrop;
}
