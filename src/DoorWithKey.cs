/*
 * Unlocks the door when the key is applied, and again at Start if saved progress marks it used.
 */
using System.Linq;
using UnityEngine;

public class DoorWithKey : InteractWithInventoryItem
{
    public override void Start()
    {
        base.Start();
        if (usedList.All(item => item))
        {
            UnlockDoor();
        }
    }

    public override bool Operate(InventoryCell cell)
    {
        Singleton<GameManager>.Instance.Audio.Play("UseKey", gameObject);
        UnlockDoor();
        usedList[0] = true;
        return true;
    }

    private void UnlockDoor()
    {
        // The null-conditional call skips Unlock when GetComponent finds no ILockable component.
        GetComponent<ILockable>()?.Unlock();
    }
}
