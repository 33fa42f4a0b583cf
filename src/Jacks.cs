/*
 * Hidden collectibles recorded by GameObject name. A jack already collected is hidden at Start. On
 * pickup the jack is recorded, a snapshot with a count-formatted message is sent, and an analytics
 * event is logged. ItemSnapshot copies the item data so that the formatted message is stored on
 * the copy, not on item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class ItemSnapshot {
    public string name;
    public Sprite image;
    public string messageOnPickup;

    public ItemSnapshot(ItemData data) {
        name = data.name;
        image = data.image;
        messageOnPickup = data.messageOnPickup;
    }
}

public class Jack : MonoBehaviour, IInteractable {
    public ItemData item;

    private void Start() {
        if (GeneralProgressManager.Instance.HasJack(name))
            gameObject.SetActive(false);
    }

    public void OnPickup() {
        GeneralProgressManager.Instance.AddJack(name);
        gameObject.SetActive(false);
        var data = new ItemSnapshot(item);
        data.messageOnPickup = string.Format(MessageManager.Instance.GetMessageByPhraseName(data.messageOnPickup),
            GeneralProgressManager.Instance.CountJacks());
        EventManager.Instance.SendEvent(EventNames.Player.TAKE_HIDDEN_ITEM, data);
        Analytics.CustomEvent("TakeJack", new Dictionary<string, object> {
            { "name", name }
        });
    }
}
