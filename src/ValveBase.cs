/*
 * Installs a valve. Operate shows it, plays a sound and marks the single use flag, and Start shows
 * it again when that flag is already set.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Use in base for valve.
/// </summary>
public class ValveBase : InteractWithInventoryItem {

    public GameObject valve;

    public override void Start() {
        base.Start();
        if (usedList.All(v => v == true))
            valve.SetActive(true);
    }

    public override bool Operate(InventoryCell inventoryCell) {
        valve.SetActive(true);
        GameManager.Instance.Audio.Play("ValveInstall", gameObject, false);
        usedList[0] = true;
        return true;
    }
}
