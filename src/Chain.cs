/*
 * Attaches a chain when the item is applied, or at Start when saved progress marks it used. Each
 * attach raises ChainOn so listeners such as Lock can count attached chains.
 */
using System;
using System.Linq;
using UnityEngine;

public class Chain : InteractWithInventoryItem
{
    public GameObject chain;
    public string targetName;
    public event EventHandler ChainOn;

    public override void Start()
    {
        base.Start();
        if (usedList.All(item => item))
        {
            ChainHasTake();
        }
    }

    public override bool Operate(InventoryCell cell)
    {
        Singleton<GameManager>.Instance.Audio.Play("Chain", gameObject);
        ChainHasTake();
        usedList[0] = true;
        // The hint key is "UseChain" followed by targetName, so each Chain instance completes its
        // own hint.
        Singleton<GameManager>.Instance.Hint.Done("UseChain" + targetName);
        return true;
    }

    private void ChainHasTake()
    {
        chain.gameObject.SetActive(true);
        // ChainOn carries null event args; listeners rely only on the sender or on the fact that
        // the event fired.
        ChainOn?.Invoke(this, null);
    }
}
