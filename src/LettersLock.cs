/*
 * Code lock that opens a linked Door once the player has seen all slides. Operating it then
 * disables its collider, plays a code sound, sets UsedCodeFromSlides, sends an "Arena" checkpoint
 * analytics event and unlocks the door 3.5 s later. If UsedCodeFromSlides is already set, Start
 * unlocks the door at once. Unlocking turns the signal lamp green, and if the inventory has no
 * item named "AlarmClock", the Door component is swapped for RequiredAlarmClock.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;

public class LettersLock : MonoBehaviour, IInteractable, IOperable
{
    private BoxCollider _collider;
    private Material _signalLampMaterial;

    public Door door;
    public GameObject signalLamp;


    void Start()
    {
        _collider = GetComponent<BoxCollider>();
        _signalLampMaterial = signalLamp.GetComponent<Renderer>().material;
        if (ProgressManager.Instance.PlayerInfo.UsedCodeFromSlides)
        {
            _collider.enabled = false;
            UnlockDoor();
        }
    }


    public void Operate()
    {
        if (ProgressManager.Instance.PlayerInfo.SawAllSlides)
        {
            _collider.enabled = false;
            StartCoroutine(EnterCode());
            MessageManager.Instance.ShowMessageWithDuration("Inventory/UsedCodeSlides");
            ProgressManager.Instance.PlayerInfo.UsedCodeFromSlides = true;

            Analytics.CustomEvent("Checkpoint", new Dictionary<string, object>
            {
                {"name", "Arena"},
            });
        }
        else
        {
            MessageManager.Instance.ShowMessageWithDuration("Hints/HintCodeLock");
            Singleton<GameManager>.Instance.Audio.Play("AccessDenied", gameObject, false);
        }
    }

    IEnumerator EnterCode()
    {
        Singleton<GameManager>.Instance.Audio.Play("CodeTwo", gameObject, false);
        yield return new WaitForSeconds(3.5f);
        UnlockDoor();
    }

    private void UnlockDoor()
    {
        door.Unlock();
        _signalLampMaterial.color = Color.green;
        // Scaling green by 6 raises the emission intensity well beyond the base color.
        _signalLampMaterial.SetColor("_EmissionColor", Color.green * 6);
        var hasAlarmClock = Singleton<GameManager>.Instance.Inventory.Items.Any(x => x.name == "AlarmClock");
        if (!hasAlarmClock)
        {
            door.gameObject.AddComponent<RequiredAlarmClock>();
            // Only the Door component is removed, not its GameObject, so RequiredAlarmClock takes
            // its place on the same object.
            Destroy(door);
        }
    }
}
