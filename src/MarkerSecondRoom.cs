/*
 * Runs the second room's puzzle from a floor marker. While the player stands on it, a graffiti
 * appears out of view, and looking at it while crouching removes the exit wall. A second coroutine
 * waits for the exit door to be seen, then unlocks it and reports the hint as done. A third waits
 * for the next room's trigger before it restores walls, doors and flags and switches this marker
 * off. The coroutines pass state only through the bool fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class MarkerSecondRoom : MonoBehaviour
{
    public GameObject graffity;
    public GameObject graffityPlace;
        
    public GameObject wallOnExit;
    public GameObject doorOnExit;
    public TriggerOnEnter nextRoomTrigger;
    public TriggerOnEnter thisRoomTrigger;
    public GameObject wallOnEnter;
    public GameObject doorOnEnter;
    
    Player player;

    /// <summary>
    /// Cleared once the exit door has been seen; RoomReset sets it back so the door check can run
    /// again on a later visit.
    /// </summary>
    bool checkingDoor = true;
    public bool playerInMarker;
    public bool wallOnExitOff;
    public bool doorOnExitIsVisible;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Зашел в метку");
            playerInMarker = true;
            StartCoroutine(GraffitiRoutine());
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Вышел с метки");
            playerInMarker = false;
        }
    }

    IEnumerator GraffitiRoutine()
    {
        player = Singleton<GameManager>.Instance.Player.GetPlayer();

        // Loops every frame until DoorVisibilityRoutine sets doorOnExitIsVisible; each entry into
        // the marker starts another instance.
        while (!doorOnExitIsVisible)
        {
            if (playerInMarker)
            {
                // The graffiti is switched on only while its spot is out of view, so it never pops
                // in on screen.
                if (!IsVisible(graffityPlace))
                {
                    graffity.gameObject.SetActive(true);
                }
                else if (graffity.activeSelf && IsVisible(graffity) && player.IsSitting)
                {
                    // Looking at the shown graffiti while crouching opens the exit; the door check
                    // then lasts only while the player stays in the marker and keeps sitting.
                    wallOnExit.SetActive(false);
                    wallOnExitOff = true;
                    StartCoroutine(DoorVisibilityRoutine());
                }
                else if (!Singleton<GameManager>.Instance.Player.GetPlayer().IsSitting || wallOnExitOff == false)
                {
                    // Standing up puts the wall back, so the crouch-and-look step has to be
                    // repeated.
                    wallOnExit.SetActive(true);
                    wallOnExitOff = false;
                }
            }
            else
            {
                wallOnExit.SetActive(true);
                wallOnExitOff = false;
                // Off the marker, the graffiti is hidden only when its spot is not in view.
                if (graffity.activeSelf && !IsVisible(graffityPlace))
                {
                    graffity.gameObject.SetActive(false);
                }
            }
            yield return null;
        }
        Debug.Log("Завершил куратину показа графити");
    }
    IEnumerator DoorVisibilityRoutine()
    {
        // Ends without unlocking if the player stands up or leaves the marker before the door
        // comes into view.
        while (checkingDoor && playerInMarker && player.IsSitting)
        {
            if (IsVisible(doorOnExit))
            {
                // Setting this ends GraffitiRoutine at its next loop check.
                doorOnExitIsVisible = true;
                doorOnExit.GetComponent<Door>().Locked = false;
                graffity.SetActive(false);
                Debug.Log("Завершил куратину проверки видимости двери");
                StartCoroutine(RoomReset());
                checkingDoor = false;
                Singleton<GameManager>.Instance.Hint.Done("SecondRoom");
                yield break;
            }

            yield return null;
        }
    }

    IEnumerator RoomReset()
    {
        while (true)
        {
            // Waits until the next room's TriggerOnEnter has sealed the player inside. That
            // trigger raises roomIsActive only between closing its entry door and showing its
            // marker.
            if (nextRoomTrigger.roomIsActive && nextRoomTrigger.PlayerInTheRoom)
            {
                doorOnEnter.SetActive(true);
                doorOnEnter.GetComponent<Door>().ResetState();
                wallOnEnter.gameObject.SetActive(false);
                graffity.gameObject.SetActive(false);
                wallOnExit.gameObject.SetActive(true);
                doorOnExit.SetActive(true);
                doorOnExit.GetComponent<Door>().Locked = true;
                doorOnExit.GetComponent<Door>().ResetState();
                playerInMarker = false;
                wallOnExitOff = false;
                doorOnExitIsVisible = false;
                checkingDoor = true;
                Debug.Log("Комната 2 завершила резет");
                // Disabling the object also stops this component's coroutines; it stays off until
                // something such as TriggerOnEnter's MarkerRoutine sets it active again.
                gameObject.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }

    bool IsVisible(GameObject target)
    {
        return Singleton<GameManager>.Instance.Player.СheckVisible(target);
    }
}
