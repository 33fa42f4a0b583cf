/*
 * Lays boards across the bridge when the item is applied. At Start it restores the same state if
 * every usedList entry is already true.
 */
using System.Linq;
using UnityEngine;

public class Bridge : InteractWithInventoryItem
{
    public override void Start()
    {
        base.Start();
        if (usedList.All(item => item))
        {
            Placement();
        }
    }

    public override bool Operate(InventoryCell cell)
    {
        Placement();
        Singleton<GameManager>.Instance.Audio.Play("Boards", gameObject);
        usedList[0] = true;
        return true;
    }

    private void Placement()
    {
        gameObject.transform.Find("Boards ЗАПЕЧЬ").gameObject.SetActive(true);
        // Turning off both this collider and the child Trigger's collider stops the bridge from
        // being interacted with again.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        transform.Find("Trigger").GetComponent<BoxCollider>().enabled = false;
    }
}
