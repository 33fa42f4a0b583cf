/*
 * Every frame, checks the inventory for an item named "AlarmClock". Until one is there, Operate
 * shows a message; once found, this component adds a Door and removes itself.
 */
using System.Linq;
using UnityEngine;

public class RequiredAlarmClock : MonoBehaviour, IInteractable, IOperable
{
    private void Update()
    {
        if (GameManager.Instance.Inventory.Items.Any(x => x.name == "AlarmClock"))
        {
            gameObject.AddComponent<Door>();
            Destroy(this);
        }
    }

    public void Operate()
    {
        MessageManager.Instance.ShowMessageWithDuration("Game/NeedAlarmClock");
    }
}
