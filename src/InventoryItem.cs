/*
 * Hides this scene item on start if ProgressManager already lists its object name as taken;
 * picking it up records that entry and then hides it.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour, IInteractable
{
    public ItemData item;

    private void Start()
    {
        var info = ProgressManager.Instance.GetInventoryObject(name);
        if (info != null && info.Taken)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnPickup()
    {
        ProgressManager.Instance.AddInventoryObject(name, new ProgressInfo { Taken = true });
        gameObject.SetActive(false);
    }
}
