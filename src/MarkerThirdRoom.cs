/*
 * Runs the third room's sequence from a floor marker: standing on it shows a wall graffiti out of
 * view, and seeing that graffiti starts a wait for the player to look at the ceiling spot. When
 * that happens the levitating objects drop, the room turns black, a laugh plays and the exit wall
 * opens, while RoomReset waits for the next room to become active. After the reset the exit stays
 * open and this room's own trigger is flagged, so re-entering it restarts RoomReset instead of
 * replaying the puzzle. The coroutines pass state through the bool fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class MarkerThirdRoom : MonoBehaviour
{
    public GameObject graffityWall;
    public GameObject graffityWallPlace;
    
    public GameObject graffityCeiling;
    public GameObject graffityCeilingPlace;
        
    public GameObject wallOnExit;
    public GameObject doorOnExit;
    
    public TriggerOnEnter nextRoomTrigger;
    public TriggerOnEnter thisRoomTrigger;
    public GameObject wallOnEnter;
    public GameObject doorOnEnter;
    
    public GameObject room3;
    public Material blackMaterial;
    /// <summary>
    /// Overwritten from room3's renderer when the objects fall, then applied to both room3 and
    /// wallOnEnter in RoomReset.
    /// </summary>
    public Material defaultMaterial;
    public GameObject hit;
    public GameObject object1;
    public GameObject object2;
    public GameObject object3;
    public GameObject object4;
    public GameObject skull1;
    public GameObject skull2;
    public GameObject skull3;
    public GameObject skull4;

    /// <summary>
    /// Starts true and is only ever set false, so the ceiling event fires at most once for this
    /// component.
    /// </summary>
    bool checkingCeiling = true;
    public bool playerInMarker;
    public bool wallOnExitOff;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Зашел в метку");
            playerInMarker = true;
            StartCoroutine(GraffitiWallRoutine());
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

    IEnumerator GraffitiWallRoutine()
    {
        // Loops until ObjectsFallRoutine sets wallOnExitOff, 0.3 s after the ceiling spot is seen.
        while (!wallOnExitOff)
        {
            if (playerInMarker)
            {
                if (!IsVisible(graffityWallPlace))
                {
                    graffityWall.gameObject.SetActive(true);
                }
                else if (IsVisible(graffityWall) && graffityWall.activeSelf)
                {
                    // Each frame in which the wall graffiti stays in view starts another ceiling
                    // check; once one succeeds and clears checkingCeiling, the others end at their
                    // next loop check.
                    Debug.Log("Вижу надпись на стене");
                    StartCoroutine(CeilingGraffitiRoutine());
                }
            }
            else
            {
                wallOnExit.SetActive(true);
                wallOnExitOff = false;
                // Off the marker, the wall graffiti hides only while the player is not looking at
                // it.
                if (graffityWall.activeSelf && !IsVisible(graffityWall))
                {
                    graffityWall.gameObject.SetActive(false);
                }
            }
            yield return null;
        }
        Debug.Log("Завершил куратину показа графити");
    }
    IEnumerator CeilingGraffitiRoutine()
    {
        while (checkingCeiling == true)
        {
            // True once the player looks up at the ceiling spot.
            if (IsVisible(graffityCeilingPlace))
            {
                StartCoroutine(ObjectsFallRoutine());
                StartCoroutine(RoomReset());
                checkingCeiling = false;
                Debug.Log("Завершил куратину проверки видимости верхней надписи");
                Singleton<GameManager>.Instance.Hint.Done("ThirdRoom");
                yield break;
            }

            yield return null;
        }
    }
    IEnumerator ObjectsFallRoutine()
    {
        // Turning off Levitate, enabling gravity and adding a downward impulse of 20 on y makes
        // the four objects drop.
        object1.GetComponent<Levitate>().enabled = false;
        object2.GetComponent<Levitate>().enabled = false;
        object3.GetComponent<Levitate>().enabled = false;
        object4.GetComponent<Levitate>().enabled = false;
        object1.GetComponent<Rigidbody>().useGravity = true;
        object2.GetComponent<Rigidbody>().useGravity = true;
        object3.GetComponent<Rigidbody>().useGravity = true;
        object4.GetComponent<Rigidbody>().useGravity = true;
        
        object1.GetComponent<Rigidbody>().AddForce(0, -20, 0, ForceMode.Impulse);
        object2.GetComponent<Rigidbody>().AddForce(0, -20, 0, ForceMode.Impulse);
        object3.GetComponent<Rigidbody>().AddForce(0, -20, 0, ForceMode.Impulse);
        object4.GetComponent<Rigidbody>().AddForce(0, -20, 0, ForceMode.Impulse);
        
        // The room's current material is saved before the blackout so RoomReset can put it back.
        defaultMaterial = room3.GetComponent<Renderer>().material;
        room3.GetComponent<Renderer>().material = blackMaterial;
        wallOnEnter.GetComponent<Renderer>().material = blackMaterial;
        hit.SetActive(true);
        skull1.SetActive(false);
        skull2.SetActive(false);
        skull3.SetActive(false);
        skull4.SetActive(false);

        // The 0.3 s pause separates the fall and blackout from the graffiti swap, the laugh and
        // the exit opening.
        yield return new WaitForSeconds(0.3f);
        graffityWall.SetActive(false);
        graffityCeiling.SetActive(true);
        Singleton<GameManager>.Instance.Sound.Play("Laugh");
        wallOnExit.SetActive(false);
        // Ends GraffitiWallRoutine; RoomReset keeps this true, so routines started by later
        // entries into the marker end at once.
        wallOnExitOff = true;

        yield return null;
    }

    IEnumerator RoomReset()
    {
        while (true)
        {
            // Unlike the second room's reset, only the next trigger's roomIsActive is checked, not
            // whether the player is inside it.
            if (nextRoomTrigger.roomIsActive)
            {
                doorOnEnter.SetActive(true);
                doorOnEnter.GetComponent<Door>().ResetState();
                wallOnEnter.gameObject.SetActive(false);
                graffityWall.gameObject.SetActive(false);
                graffityCeiling.gameObject.SetActive(false);
                // The exit wall stays off and the door active, so the room remains passable after
                // the reset.
                wallOnExit.gameObject.SetActive(false);
                doorOnExit.SetActive(true);
                playerInMarker = false;
                wallOnExitOff = true;
                checkingCeiling = false;
    
                Debug.Log("Комната 3 завершила резет");
                gameObject.SetActive(true);
                // With roomThreeAgain set, this room's TriggerOnEnter starts RoomReset by name on
                // each later entry instead of showing the marker.
                thisRoomTrigger.roomIsActive = true;
                thisRoomTrigger.roomThreeAgain = true;
                room3.GetComponent<Renderer>().material = defaultMaterial;
                // wallOnEnter receives room3's saved material here.
                wallOnEnter.GetComponent<Renderer>().material = defaultMaterial;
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
