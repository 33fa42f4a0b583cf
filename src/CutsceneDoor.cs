/*
 * An exit door that, when unlocked, plays a cutscene through its own camera while the next level
 * loads, then hands control back to the player. When the director stops, RemoveRoom moves the
 * player to the cutscene camera, hides the room and shows the barrier. It may also spawn the park
 * enemy or send the rate prompt, depending on progress flags.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public class CutsceneDoor : MonoBehaviour, IOperable, IInteractable, ILockable {
    public bool Locked;
    public PlayableDirector director;
    public Camera cutCamera;
    public GameObject room;
    public GameObject barier;

    void Awake() {
        // Subscribed in Awake so that RemoveRoom runs whenever this director stops, including
        // after Operate plays it.
        director.stopped += RemoveRoom;
        StartCoroutine(RemoveRoomAndBarier());
    }

    private IEnumerator RemoveRoomAndBarier() {
        // Locked is read only after one second, so an Unlock within that time still hides the
        // room.
        yield return new WaitForSeconds(1f);
        if (!Locked) {
            room.SetActive(false);
            barier.SetActive(true);
        }
    }

    public void Operate() {
        if (Locked) {
            MessageManager.Instance.ShowMessageWithDuration("Game/DoorLock");
            GameManager.Instance.Audio.Play("DoorLocked", gameObject, false);
        } else {
            GameManager.Instance.Level.StartLevelAsync();
            GameManager.Instance.Player.SetActive(false);
            EventManager.Instance.SendEvent(EventNames.Game.PARK_REALTIME_LIGHT, true);
            cutCamera.enabled = true;
            director.Play();
            StartCoroutine(ParkSountPlay());
        }
    }

    private void RemoveRoom(PlayableDirector obj) {
        GameManager.Instance.Player.MoveToObject(cutCamera.gameObject);
        GameManager.Instance.Player.SetActive(true);
        cutCamera.enabled = false;
        room.SetActive(false);
        barier.SetActive(true);
        // The enemy spawns only after the boards are picked up and before the clown is killed.
        if (ProgressManager.Instance.PlayerInfo.PickedUpBoards && !ProgressManager.Instance.PlayerInfo.KilledClown) {
            GameManager.Instance.Enemy.Create(EnemyKind.Park, LocationType.Park);
        }
        if (ProgressManager.Instance.PlayerInfo.KilledClown) {
            EventManager.Instance.SendEvent(EventNames.UIEvents.SHOW_RATE_US);
        }
        ProgressManager.Instance.PlayerInfo.TrainingOff = true;
    }

    public void Unlock() {
        Locked = false;
    }

    private IEnumerator ParkSountPlay() {
        yield return new WaitForSeconds(1);
        GameManager.Instance.Sound.Play("ExitRoom");
    }
}
