/*
 * Seals a room behind the player and then places its marker, making each change only while the
 * spot involved is out of the player's view. EnterRoutine swaps the entry door for a wall and
 * raises roomIsActive, which the previous room's marker polls before running its reset.
 * MarkerRoutine then shows the marker and lowers the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TriggerOnEnter : MonoBehaviour
{
    public GameObject doorOnEnter;
    public GameObject enterPlace;
    public GameObject wallOnEnter;
    public GameObject marker;
    public GameObject markerPlace;
    public GameObject labrinth;
    
    public bool PlayerInTheRoom, roomIsActive, roomThreeAgain;
    public bool roomEnabled = true;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && roomEnabled)
        {
            PlayerInTheRoom = true;
            StartCoroutine(EnterRoutine());
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerInTheRoom = false;
        }
    }

    IEnumerator EnterRoutine()
    {
        // Stops if the player leaves first or the door is already hidden.
        while (doorOnEnter.activeSelf && PlayerInTheRoom)
        {
            if (!IsVisible(doorOnEnter) && !IsVisible(enterPlace))
            {
                wallOnEnter.SetActive(true);
                doorOnEnter.SetActive(false);
                roomIsActive = true;

                // labrinth is optional; when it is set, entering also hides the maze, removes the
                // enemy and changes the music.
                if (labrinth != null)
                {
                    labrinth.SetActive(false);
                    Singleton<GameManager>.Instance.Enemy.Remove();
                    Singleton<GameManager>.Instance.Music.Play("FiveRooms");
                    Singleton<GameManager>.Instance.Sound.Play("HitPiano");
                }
                StartCoroutine(MarkerRoutine());
                Debug.Log("Завершил начальную куратину");
                break;
            }

            yield return null;
        }
    }

    IEnumerator MarkerRoutine()
    {
        // Keeps roomIsActive true for at least this delay, so the previous room's RoomReset has a
        // chance to see it.
        yield return new WaitForSeconds(0.01f);

        if (roomThreeAgain == true)
        {
            // Set by MarkerThirdRoom's reset; this path returns before roomIsActive is cleared.
            marker.GetComponent<MarkerThirdRoom>().StartCoroutine("RoomReset");
            yield break;
        }

        // If the marker is already active, the loop is skipped and the flag drops right after the
        // delay.
        while (!marker.activeSelf)
        {
            if (!IsVisible(markerPlace))
            {
                marker.SetActive(true);
            }
            yield return null;
        }

        roomIsActive = false;
        Debug.Log("Завершил куратину показа маркера");
    }

    bool IsVisible(GameObject target)
    {
        return Singleton<GameManager>.Instance.Player.СheckVisible(target);
    }
}
