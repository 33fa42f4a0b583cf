/*
 * Shows the hide-key prompt on enable unless the player has training turned off.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDShelter : MonoBehaviour
{
    public Image pressKeyHide;

    void OnEnable()
    {
        this.pressKeyHide.enabled = !ProgressManager.Instance.PlayerInfo.TrainingOff;
    }
}
