/*
 * Each frame, casts the ray the subclass supplies and turns the collider it hits into highlight,
 * hint and button-visibility events. There is one check per kind of target: interactable items,
 * objects that take inventory items, shelters, unlocked level doors and save automats. All five
 * checks run every frame, and each sends its "off" or null event when its kind of target is not
 * hit. When the INTERACT event fires, Interact casts the same ray again. It then picks up
 * inventory items or jacks and operates any IOperable on the hit object.
 */
using System.Linq;
using UnityEngine;

public abstract class InteractBase : MonoBehaviour
{
    public float maxDistanceToInteract = 1.5f;
    public static string selectedObject;
    public string internalObject;

    Player Player => GameManager.Instance.Player.GetPlayer();

    bool _isQuitting;

    /// <summary>
    /// A miss comes back as a hit with a null collider, and every check below treats that as no
    /// target.
    /// </summary>
    protected abstract RaycastHit GetRaycastHit();

    void Update()
    {
        // Skips all checks while no camera is tagged main, since the subclass raycasts read
        // Camera.main.
        if (Camera.main != null)
        {
            CheckInteract();
        }
    }

    void CheckInteract()
    {
        // One raycast per frame is shared by all five checks, so they all judge the same target.
        RaycastHit hit = GetRaycastHit();
        CheckInteractableObject(hit.collider);
        CheckApplyingObject(hit.collider);
        CheckShelter(hit.collider);
        CheckChangeLevel(hit.collider);
        CheckSaveAutomat(hit.collider);
    }

    void CheckInteractableObject(Collider col)
    {
        if (col != null)
        {
            IInteractable item = col.GetComponent<IInteractable>();

            if (item != null)
            {
                EventManager.Instance.SendEvent(EventNames.Game.ON_HIGHLIGHT_INVENTORY_ITEM, item);
                EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_HAND_BUTTON, true);
                return;
            }
        }

        MessageManager.Instance.HideMessage();
        EventManager.Instance.SendEvent(EventNames.Game.OFF_HIGHLIGHT_INVENTORY_ITEM);
        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_HAND_BUTTON, false);
    }

    void CheckApplyingObject(Collider col)
    {
        if (col != null)
        {
            InteractWithInventoryItem item = col.GetComponent<InteractWithInventoryItem>();

            if (item != null)
            {
                // Highlights and hints only while every usedList entry is false, which an empty
                // list also passes. Once any entry is true, the object is handled as if nothing
                // was hit.
                if (item.usedList.All(bv => !bv))
                {
                    if (DifficultySettings.UseHints())
                    {
                        MessageManager.Instance.ShowMessage(item.messageHint);
                    }
                    EventManager.Instance.SendEvent<InteractWithInventoryItem>(EventNames.Game.ON_HIGHLIGHT_ITEM, item);
                    return;
                }
            }
        }

        MessageManager.Instance.HideMessage();
        EventManager.Instance.SendEvent(EventNames.Game.OFF_HIGHLIGHT_ITEM);
    }

    void CheckShelter(Collider col)
    {
        Shelter shelter = null;

        if (col != null)
        {
            shelter = col.GetComponent<Shelter>();
        }

        EventManager.Instance.SendEvent(EventNames.Game.POSSIBLE_SHELTER, shelter);
        // Keeps the hide button visible while the player is hiding, even when no shelter is
        // targeted.
        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_HIDE_BUTTON, shelter != null || Player.IsHidding);
    }

    void CheckChangeLevel(Collider col)
    {
        PlayerLevel playerLevel = null;

        if (col != null)
        {
            ChangeLevelDoor door = col.GetComponent<ChangeLevelDoor>();
            // A locked door counts as no target, so NEXT_LEVEL carries null and the button is
            // hidden.
            if (door != null && !door.Locked)
            {
                playerLevel = new PlayerLevel(door.nextLevel, door.playerStartPoint);
            }
        }

        EventManager.Instance.SendEvent(EventNames.Game.NEXT_LEVEL, playerLevel);
        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_CHANGE_LEVEL_BUTTON, playerLevel != null);
    }

    void CheckSaveAutomat(Collider col)
    {
        // Nullable, so the no-automat case can be sent as null and tested for the button.
        PlayerStartPoint? startPoint = null;

        if (col != null)
        {
            SaveAutomat automat = col.GetComponent<SaveAutomat>();
            if (automat != null)
            {
                startPoint = automat.SavePoint;
            }
        }

        EventManager.Instance.SendEvent(EventNames.Game.SAVE_POINT, startPoint);
        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_SAVE_BUTTON, startPoint != null);
    }

    void OnApplicationQuit()
    {
        // OnDisable reads this flag and skips StopListening once the application is quitting.
        _isQuitting = true;
    }

    void OnEnable()
    {
        EventManager.Instance.StartListening(EventNames.Player.INTERACT, Interact);
    }

    void OnDisable()
    {
        if (!_isQuitting)
        {
            EventManager.Instance.StopListening(EventNames.Player.INTERACT, Interact);
        }
    }

    /// <summary>
    /// Casts again at the moment of the event rather than reusing the last frame's hit. One object
    /// can hit several branches below, for example being picked up and also operated.
    /// </summary>
    protected void Interact()
    {
        RaycastHit hit = GetRaycastHit();

        if (hit.collider != null)
        {
            InventoryItem inventoryItem = hit.collider.GetComponent<InventoryItem>();
            if (inventoryItem != null)
            {
                // Reusable items skip OnPickup on the world object.
                if (!inventoryItem.item.reusable)
                {
                    inventoryItem.OnPickup();
                }

                InventoryCell itemCell = new InventoryCell(inventoryItem.item);

                // For reusable items the duplicate test is a substring match: holding "OldKey"
                // blocks adding "Key". Non-reusable items are always added.
                if (itemCell.reusable && GameManager.Instance.Inventory.Items.Any(a => a.name.Contains(itemCell.name)))
                {
                    MessageManager.Instance.ShowMessageWithDuration("Hints/HintIHaveIt");
                }
                else
                {
                    GameManager.Instance.Inventory.AddItem(itemCell);

                    // The pickup hint is marked done only when the item is actually added.
                    if (!string.IsNullOrEmpty(itemCell.hintIdPickup))
                    {
                        GameManager.Instance.Hint.Done(itemCell.hintIdPickup);
                    }
                }
            }

            Jack jackItem = hit.collider.GetComponent<Jack>();
            if (jackItem != null)
            {
                jackItem.OnPickup();
            }

            IOperable operable = hit.collider.GetComponent<IOperable>();
            if (operable != null)
            {
                operable.Operate();
            }

        }
    }
}
