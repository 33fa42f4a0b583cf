/*
 * On each VISIBLE_INVENTORY_PANEL event, toggles the panel and ties the cursor to it: unlocked and
 * shown while visible, locked and hidden otherwise.
 */
using UnityEngine;

public class InventoryPanel : MonoBehaviour
{
    bool _isVisible = true;

    void Start()
    {
        EventManager.Instance.StartListening(EventNames.UIEvents.VISIBLE_INVENTORY_PANEL, OnPressE);
    }

    void OnPressE()
    {
        // The field starts true, so the first event hides the panel.
        _isVisible = !_isVisible;
        gameObject.SetActive(_isVisible);
        Cursor.lockState = _isVisible ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = _isVisible;
    }
}
