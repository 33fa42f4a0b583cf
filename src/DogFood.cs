/*
 * Reacts to items used on the dog's bowl. Only "MeatWithPills" marks the single used slot and
 * opens the backyard by disabling its entry trigger; any other item shows a message. Every item
 * silences the dog house and plays the eating sound. Start reapplies the saved opened state.
 */
using System.Linq;
using UnityEngine;

public class DogFood : InteractWithInventoryItem
{
    public GameObject EnterTrigger;
    public GameObject dogHouse;

    public override void Start()
    {
        base.Start();

        // usedList is filled by base.Start, so the base call must come first.
        if (usedList.All(used => used))
        {
            OpenBackyard();
        }
    }

    public override bool Operate(InventoryCell itemSlot)
    {
        if (itemSlot.name == "MeatWithPills")
        {
            usedList[0] = true;
            OpenBackyard();
        }
        else
        {
            MessageManager.Instance.ShowMessageWithDuration("Game/MeatNotEnough");
        }

        dogHouse.GetComponent<AudioSource>().Stop();
        GameManager.Instance.Audio.Play("DogEat", gameObject, false);
        // Returns true for any item, including the wrong ones.
        return true;
    }

    private void OpenBackyard()
    {
        EnterTrigger.SetActive(false);
    }
}
