/*
 * Models a lock that becomes usable only after chains are attached. It counts ChainOn events from
 * chainBoat and chainDoor and enables its collider on the second one. Operate succeeds only when
 * chainShort and chainLong are both active. It then shows lockChain, marks itself used and removes
 * chainDoor's saved progress entry. Otherwise Operate returns false and nothing changes.
 */
using System;
using System.Linq;
using UnityEngine;

public class Lock : InteractWithInventoryItem
{
    private int _curretnCounter;
    private readonly int _finalCounter = 2;
    public Chain chainBoat;
    public Chain chainDoor;
    public GameObject chainShort;
    public GameObject chainLong;
    public GameObject chainFull;
    public GameObject lockChain;

    public override void Start()
    {
        base.Start();
        chainBoat.ChainOn += OnChainOn;
        chainDoor.ChainOn += OnChainOn;
        if (usedList.All(item => item))
        {
            Placement();
        }
    }

    public override bool Operate(InventoryCell cell)
    {
        if (chainShort.activeSelf && chainLong.activeSelf)
        {
            Singleton<GameManager>.Instance.Audio.Play("Lock", gameObject);
            Placement();
            usedList[0] = true;
            ProgressManager.Instance.RemoveInteractableObject(chainDoor.name);
            return true;
        }
        return false;
    }

    private void OnChainOn(object sender, EventArgs e)
    {
        // The counter tracks events, not distinct chains, so one chain firing twice also reaches
        // 2.
        _curretnCounter++;
        if (_curretnCounter == _finalCounter)
        {
            GetComponent<BoxCollider>().enabled = true;
        }
    }

    private void Placement()
    {
        chainLong.SetActive(false);
        lockChain.SetActive(true);
        // chainFull is shown only while BrokeFence is false.
        chainFull.SetActive(!ProgressManager.Instance.PlayerInfo.BrokeFence);
    }
}
