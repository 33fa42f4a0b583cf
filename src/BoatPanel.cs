/*
 * Controls a lever-driven signal panel for the boat and keeps its single completion flag in
 * ProgressManager under the object's name. On Start, a saved state with every entry true restores
 * the finished scene directly and subscribes nothing. Otherwise, turning the lever on colours the
 * button green and plays either the fence-breaking timeline or the boat timeline; turning it off
 * colours the button red. When either timeline stops, camera-only mode ends and the park enemy may
 * be spawned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

public class BoatPanel : MonoBehaviour
{
    private bool[] Usedlist;
    private Material mat;
    public GameObject lockChain;
    public GameObject ferrisWheelDoor;
    public GameObject ferrisWheelDoorFallen;
    public GameObject chainFull;
    public MeshRenderer chainAfterFallen;
    public Lever lever;
    public GameObject signalButton;

    public PlayableDirector directorBoat;
    public PlayableDirector directorBoatBreakFence;

    private void Start()
    {
        mat = signalButton.GetComponent<Renderer>().material;

        ProgressInfo progressInfo = ProgressManager.Instance.GetInteractableObject(gameObject.name);
        // If no saved info exists, the field keeps its current value, which is null on first load.
        Usedlist = progressInfo?.UsedList ?? Usedlist;

        // Falls back to one unused slot, so a fresh panel starts in the unfinished state.
        if (Usedlist == null || Usedlist.Length == 0) Usedlist = new bool[1];

        if (Usedlist.All(used => used))
        {
            lever.SetOnPosition();
            mat.color = Color.green;
            // The emission colour is scaled by 6 so that the button glows brighter than its base
            // colour.
            mat.SetColor("_EmissionColor", Color.green * 6);
            ferrisWheelDoor.SetActive(false);
            ferrisWheelDoorFallen.SetActive(true);
            chainFull.SetActive(false);
            chainAfterFallen.enabled = true;
            return;
        }

        lever.TurnedOn += TurnOnBoat;
        lever.TurnedOff += TurnOffBoat;
        directorBoat.stopped += BreakBoard;
        directorBoatBreakFence.stopped += AfterFenceBroke;

    }

    private void TurnOnBoat(object sender, LeverEventArgs e)
    {
        mat.color = Color.green;
        mat.SetColor("_EmissionColor", Color.green * 6);
        GameManager.Instance.Audio.Play("AccessGranted", gameObject, false);

        // Puts the player into camera-only mode and removes the enemy for the length of the
        // timeline; both stop handlers undo the camera-only mode.
        GameManager.Instance.Player.SetActiveOnlyCamera(false);
        GameManager.Instance.Enemy.Remove();

        // An active lock chain selects the fence path, which saves the slot as used before
        // playing. Without it, only the boat ride plays and nothing is saved.
        if (lockChain.activeSelf)
        {
            Usedlist[0] = true;

            ProgressManager.Instance.AddInteractableObject(gameObject.name, new ProgressInfo
            {
                UsedList = Usedlist
            });


            directorBoatBreakFence.Play();
        }
        else
        {
            directorBoat.Play();
        }
    }

    private void TurnOffBoat(object sender, LeverEventArgs e)
    {
        mat.color = Color.red;
        mat.SetColor("_EmissionColor", Color.red * 6);
    }

    private void BreakBoard(PlayableDirector playableDirector)
    {
        ClownRockPathActivation();
        GameManager.Instance.Player.SetActiveOnlyCamera(true);
        // After a boat ride the lever is turned off again so the ride can be repeated.
        lever.TurnOff();
    }

    private void AfterFenceBroke(PlayableDirector playableDirector)
    {
        ClownRockPathActivation();
        GameManager.Instance.Player.SetActiveOnlyCamera(true);

        // After the fence breaks, the lever stays on, which matches the finished state that Start
        // restores.
        lever.SetOnPosition();

        chainAfterFallen.enabled = true;

        ProgressManager.Instance.PlayerInfo.BrokeFence = true;
        GameManager.Instance.Hint.Done("UseLeverBoat");
    }

    private void ClownRockPathActivation()
    {
        // The park enemy spawns only after the boards were picked up (set in FirstAppearance) and
        // while the clown has not been killed.
        if (ProgressManager.Instance.PlayerInfo.PickedUpBoards &&
            !ProgressManager.Instance.PlayerInfo.KilledClown)
        {
            GameManager.Instance.Enemy.Create(EnemyKind.Park, LocationType.Park);
        }
    }
}
