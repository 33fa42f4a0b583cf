/*
 * Turns the player's button presses each frame into game events. Three UI visibility events tell
 * the component which context actions (change level, save, hide) are on offer, and Update reads
 * input every frame, sending an event for each pressed button. Toggle buttons check the player's
 * current state to choose which of two events to send. The component subscribes in OnEnable and
 * unsubscribes in OnDisable, except while the application is quitting.
 */
using UnityEngine;

public class ActionsKeyboard : MonoBehaviour
{
    /// <summary>
    /// Set by OnApplicationQuit, which Unity calls before objects are disabled at shutdown, so
    /// OnDisable can skip unsubscribing from EventManager.Instance then.
    /// </summary>
    private bool m_IsQuitting;
    /// <summary>
    /// These three flags mirror the last value of each visibility event; they stay false until the
    /// first event arrives.
    /// </summary>
    private bool m_ChangeLevelVisible;
    private bool m_SaveVisible;
    private bool m_HideVisible;

    private void OnApplicationQuit()
    {
        m_IsQuitting = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_CHANGE_LEVEL_BUTTON, SetChangeLevelVisible);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_SAVE_BUTTON, SetSaveVisible);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_HIDE_BUTTON, SetHideVisible);
    }

    private void OnDisable()
    {
        if (!m_IsQuitting)
        {
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_CHANGE_LEVEL_BUTTON, SetChangeLevelVisible);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_SAVE_BUTTON, SetSaveVisible);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_HIDE_BUTTON, SetHideVisible);
        }
    }

    private void SetChangeLevelVisible(bool value) => m_ChangeLevelVisible = value;
    private void SetSaveVisible(bool value) => m_SaveVisible = value;
    private void SetHideVisible(bool value) => m_HideVisible = value;

    private void Update()
    {
        // Read once per frame; it can be null, so the Hide, Sit and Flashlight branches check it,
        // while Interact, Inventory, Cancel and Submit work without a player.
        var player = GameManager.Instance.Player.GetPlayer();

        if (Input.GetButtonDown("Interact"))
        {
            // INTERACT is sent on every Interact press; change-level and save may follow on the
            // same press if their flags are both set, so one press can send up to three events.
            EventManager.Instance.SendEvent(EventNames.Player.INTERACT);
            if (m_ChangeLevelVisible)
                EventManager.Instance.SendEvent(EventNames.Game.CHANGE_LEVEL);
            if (m_SaveVisible)
                EventManager.Instance.SendEvent(EventNames.UIEvents.SAVE_GAME, true);
        }

        // Hiding needs the hide button to be shown as well as a player; the event chosen toggles,
        // so a hidden player gets UNHIDING and a visible one HIDING.
        if (Input.GetButtonDown("Hide") && m_HideVisible && player != null)
            EventManager.Instance.SendEvent(player.IsHidding ? EventNames.Player.UNHIDING : EventNames.Player.HIDING);

        // Sitting toggles the same way: a seated player gets TRY_STAND_UP, which names an attempt,
        // and a standing one SIT_DOWN.
        if (Input.GetButtonDown("Sit") && player != null)
            EventManager.Instance.SendEvent(player.IsSitting ? EventNames.Player.TRY_STAND_UP : EventNames.Player.SIT_DOWN);

        if (Input.GetButtonDown("Flashlight") && player != null)
            EventManager.Instance.SendEvent(player.FlashlightOn ? EventNames.Player.FLASHLIGHT_OFF : EventNames.Player.FLASHLIGHT_ON);

        if (Input.GetButtonDown("Inventory"))
            EventManager.Instance.SendEvent(EventNames.UIEvents.HIDE_INVENTORY_PANEL);

        if (Input.GetButtonDown("Cancel"))
            EventManager.Instance.SendEvent(EventNames.UIEvents.PAUSE);

        if (Input.GetButtonDown("Submit"))
            EventManager.Instance.SendEvent(EventNames.Game.SKIP);
    }
}
