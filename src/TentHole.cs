/*
 * A tent hole that is cut with one item. Operate plays a scissors sound, marks the single use
 * flag, logs a checkpoint and hides the object 3.4 s later. base.Start runs before usedList is
 * read, and a hole that was already used is hidden at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Use this script on the tent.
/// </summary>
public class TentHole : InteractWithInventoryItem {
    private Renderer _renderer;

    public override void Start() {
        base.Start();
        _renderer = GetComponent<Renderer>();
        if (usedList.All(v => v == true))
            gameObject.SetActive(false);
    }

    public override bool Operate(InventoryCell inventoryCell) {
        GameManager.Instance.Audio.Play("Scissors", gameObject, false);
        StartCoroutine(DisableObject());
        usedList[0] = true;
        Analytics.CustomEvent("Checkpoint", new Dictionary<string, object>
        {
            { "name", "Tent" }
        });
        return true;
    }

    private IEnumerator DisableObject() {
        yield return new WaitForSeconds(3.4f);
        gameObject.SetActive(false);
    }
}
