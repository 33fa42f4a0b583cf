/*
 * Unlocks a ChangeLevelDoor and turns a signal lamp green once the player knows the code. The
 * UsedHorseCode progress flag keeps the door unlocked on later loads. Operate either unlocks the
 * door after a 3 s sound or shows a hint with a denied sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Use on code lock.
/// </summary>
public class CodeLock : MonoBehaviour, IOperable, IInteractable {
    private BoxCollider _boxCollider;
    private Material _lampMat;
    public ChangeLevelDoor door;
    public GameObject signalLamp;
    public string messageHint;

    private void Start() {
        _boxCollider = GetComponent<BoxCollider>();
        // Reading material gives this renderer its own copy of the material, so the colour change
        // in UnlockDoor affects only this lamp.
        _lampMat = signalLamp.GetComponent<Renderer>().material;
        if (ProgressManager.Instance.PlayerInfo.UsedHorseCode) {
            _boxCollider.enabled = false;
            UnlockDoor();
        }
    }

    public void Operate() {
        if (ProgressManager.Instance.PlayerInfo.KnowsHorseCode) {
            // Disabling the collider stops the lock from being operated again, both while the code
            // is entered and afterwards.
            _boxCollider.enabled = false;
            StartCoroutine(EnterCode());
            MessageManager.Instance.ShowMessageWithDuration("Inventory/UsedCodeHorse");
            ProgressManager.Instance.PlayerInfo.UsedHorseCode = true;
            GameManager.Instance.Hint.Done("UseCodeBuilding");
            Analytics.CustomEvent("Checkpoint", new Dictionary<string, object> {
                { "name", "Building" }
            });
        } else {
            MessageManager.Instance.ShowMessageWithDuration("Hints/HintCodeLock");
            GameManager.Instance.Audio.Play("AccessDenied", gameObject, false);
        }
    }

    private IEnumerator EnterCode() {
        GameManager.Instance.Audio.Play("CodeOne", gameObject, false);
        yield return new WaitForSeconds(3);
        UnlockDoor();
    }

    private void UnlockDoor() {
        door.Unlock();
        _lampMat.color = Color.green;
        _lampMat.SetColor("_EmissionColor", Color.green * 6);
    }
}
