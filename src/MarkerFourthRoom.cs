/*
 * Runs the fourth-room marker through three coroutines. Entering the marker starts spawnGraffity,
 * which shows the graffiti while its place is out of view. Once the shown graffiti is seen, the
 * loop opens the exit wall and starts hideBackHall. That coroutine waits until the player either
 * sees the back hall, which teleports them to the first room, or steps into the hole. Either path
 * starts RoomReset, which waits for room two or room five to become active, restores the room's
 * objects and flags, and then deactivates this marker. The bool fields carry state between these
 * coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class MarkerFourthRoom : MonoBehaviour
{
    public GameObject fourthRoom;
    public GameObject firstRoom;
    public Door doorFirstRoom;
    public float rotation;
    public GameObject graffity;
    public GameObject graffityHint;
    public GameObject graffityPlace;
    public GameObject wallOnExit;
    public GameObject hallToExitBack;
    public GameObject triggerToExitBack;
    public TriggerOnEnter triggerOnEnterTwo;
    public TriggerOnEnterFive triggerOnEnterFive;
    public GameObject wallOnEnter;
    public GameObject doorOnEnter;
    public GameObject roomOne;
    public GameObject coridorToSecondRoom;

    public bool playerInMarker;
    public bool wallOnExitOff;
    public bool doorOnExitIsVisible;
    /// <summary>
    /// Keeps hideBackHall looping. Both exit paths set it to false, and RoomReset sets it back to
    /// true.
    /// </summary>
    bool resetRoom = true;
    /// <summary>
    /// Counts only teleports caused by seeing the hall. After the first one, graffityHint is shown
    /// together with the graffiti.
    /// </summary>
    int teleportCount = 0;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Зашел в метку");
            playerInMarker = true;
            // Leaving the marker only clears playerInMarker, so the loop keeps running and does
            // nothing until the player returns.
            StartCoroutine(spawnGraffity());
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

    IEnumerator spawnGraffity()
    {
        // Only the sight branch of hideBackHall sets doorOnExitIsVisible; otherwise the loop ends
        // when this GameObject is deactivated.
        while (doorOnExitIsVisible != true)
        {
            if (playerInMarker)
            {
                // The graffiti is switched on only while its place is unseen, so it never appears
                // in front of the player.
                if (!СheckVisible(graffityPlace))
                {
                    graffity.gameObject.SetActive(true);
                    if (teleportCount > 0)
                    {
                        graffityHint.gameObject.SetActive(true);
                    }

                }
                else if (this.graffity.gameObject.activeSelf && СheckVisible(graffity))
                {
                    wallOnExit.SetActive(false);
                    wallOnExitOff = true;
                    StartCoroutine(hideBackHall());
                }
            }
            yield return null;
        }

        Debug.Log("Завершил куратину показа графити");
        yield break;
    }

    IEnumerator hideBackHall()
    {
        while (resetRoom)
        {
            if (СheckVisible(hallToExitBack))
            {
                hallToExitBack.gameObject.SetActive(false);
                doorOnExitIsVisible = true;
                roomOne.SetActive(true);
                coridorToSecondRoom.SetActive(false);
                // The player is moved from fourthRoom to firstRoom and then turned -90 degrees
                // around Y.
                ObjectMover.LocalMove(Singleton<GameManager>.Instance.Player.GetPlayer().gameObject, fourthRoom, firstRoom);
                Debug.Log("Телепорт из 4 комнаты в 1: увидел дверь");
                Transform player = Singleton<GameManager>.Instance.Player.GetPlayer().transform;
                player.Rotate(0, -90, 0);
                doorFirstRoom.ResetState();
                graffity.SetActive(false);
                graffityHint.SetActive(false);
                Debug.Log("Запустил куратину резета 4 комнаты потому что увидел дверь");
                teleportCount = teleportCount + 1;
                StartCoroutine(RoomReset());
                resetRoom = false;
                yield break;
            }
            else if (triggerToExitBack.GetComponent<HoleToExitBack>().playerInTheHole)
            {
                Debug.Log("Запустил куратину резета 4 комнаты потому что зашел в проход");
                StartCoroutine(RoomReset());
                resetRoom = false;
                Singleton<GameManager>.Instance.Hint.Done("FourthRoom");
                yield break;
            }
            yield return null;
        }
    }

    IEnumerator RoomReset()
    {
        // Waits each frame until either room flag is true, so the reset happens only after the
        // player has entered one of those rooms.
        while (!triggerOnEnterTwo.roomIsActive && !triggerOnEnterFive.roomIsActive)
        {
            yield return null;
        }

        doorOnEnter.gameObject.SetActive(true);
        doorOnEnter.GetComponent<Door>().ResetState();
        wallOnEnter.gameObject.SetActive(false);
        graffity.gameObject.SetActive(false);
        graffityHint.gameObject.SetActive(false);
        wallOnExit.gameObject.SetActive(true);
        hallToExitBack.gameObject.SetActive(true);
        // Clears all progress flags so the next activation starts from the same state.
        playerInMarker = false;
        wallOnExitOff = false;
        doorOnExitIsVisible = false;
        resetRoom = true;
        Debug.Log("Комната 4 завершила резет");
        // Deactivating the GameObject stops every coroutine running on this MonoBehaviour,
        // including any spawnGraffity loop still running.
        this.gameObject.SetActive(false);
    }

    bool СheckVisible(GameObject target)
    {
        return Singleton<GameManager>.Instance.Player.СheckVisible(target);
    }
}
