/*
 * Runs a room puzzle. When the player walks in and neither the entrance door nor its spot is in
 * camera view, the entrance is swapped for a wall and the level layout changes. After two
 * qualifying item pickups, the current graffiti appears once its place is out of view. Seeing it
 * from inside the room unlocks six corridor doors and enables six corridor triggers. The public
 * coroutines ShowNextGraffity, ResetRoomFive, ResetDoors and DisableTriggers step or restore this
 * state, and every visibility test goes through the player's visibility check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TriggerOnEnterFive: MonoBehaviour {
    private bool _applicationIsQuitting;
    private void OnApplicationQuit()
    {
        _applicationIsQuitting = true;
    }

    public GameObject doorOnEnter;
    public GameObject enterPlace;
    public GameObject wallOnEnter;

    public GameObject graffityPlace;
    public GameObject graffity1;
    public GameObject graffity2;
    public GameObject graffity3;
    public GameObject graffity4;
    public GameObject currentGraffity;

    public Door coridorDoor1;
    public Door coridorDoor2;
    public Door coridorDoor3;
    public Door coridorDoor4;
    public Door coridorDoor5;
    public Door coridorDoor6;

    public GameObject doorOnRightExit;
    public GameObject doorHoleOnRightExit;
    
    private void OnEnable()
    {
        EventManager.Instance.StartListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, OnTakeItem);
    }

    private void OnDisable()
    {
        if(_applicationIsQuitting == false)
        {
            EventManager.Instance.StopListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, OnTakeItem);
        }
    }

    /// <summary>
    /// Counts pickups whose cell name is Screwdriver or SlidePlate. Each pickup counts, so taking
    /// the same name twice also reaches 2. The analytics checkpoint fires only on the first count.
    /// </summary>
    private int countTakedItems = 0;
    private void OnTakeItem(InventoryCell item)
    {
        if(item.name == "Screwdriver" || item.name == "SlidePlate")
        {
            countTakedItems++;

            if(countTakedItems == 1)
            {
                Analytics.CustomEvent("Checkpoint", new Dictionary<string, object> { { "name", "FiveRoom" } });
            }
        }
    }

    public GameObject DeathCoridorTrigger;
    public GameObject DefeatCoridorTrigger;
    public GameObject RebirthCoridorTrigger;
    public GameObject MurderCoridorTrigger;
    public GameObject AttemptCoridorTrigger;
    public GameObject SalvationCoridorTrigger;

    public GameObject roomOne;
    public GameObject coridorToSecondRoom;

    public string currentCoridor = "Death";

    public bool roomEnabled = true;

    public bool PlayerInTheRoom = false;
    public bool roomIsActive = false;

    private void OnTriggerEnter(Collider other)
    {
        // roomEnabled gates entry. Each entry starts another StartFiveRoom, which returns at once
        // if the entrance door is already inactive.
        if(other.CompareTag("Player") && roomEnabled)
        {
            PlayerInTheRoom = true;

            StartCoroutine(StartFiveRoom());
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            PlayerInTheRoom = false;
        }
    }

    private IEnumerator StartFiveRoom()
    {
        // Polls once per frame, and the player leaving ends the wait with nothing changed. The
        // swap happens only when neither doorOnEnter nor enterPlace is visible, and hiding the
        // door ends the loop.
        while(doorOnEnter.activeSelf == true && PlayerInTheRoom)
        {
            if(ObjectInPlayerCameraView(doorOnEnter) || ObjectInPlayerCameraView(enterPlace))
            {
                yield return null;
            }
            else
            {
                wallOnEnter.SetActive(true);
                doorOnEnter.SetActive(false);

                roomIsActive = true;
                
                roomOne.SetActive(false);
                coridorToSecondRoom.SetActive(true);

                // The graffiti sequence then waits on its own for the item count.
                StartCoroutine(StartShowGraffity());

                Debug.Log("Завершил начальную куратину");
            }
        }
    }

    public IEnumerator StartShowCurrentGraffity()
    {
        Debug.Log("Начал показывать текущую граффити");

        // Activating the graffiti ends this loop in the same frame, so CheckGraffityVisible starts
        // only once per call.
        while(currentGraffity.activeSelf == false)
        {
            if(ObjectInPlayerCameraView(graffityPlace))
            {
                yield return null;
            }
            else
            {
                //turn on graffiti sprave
                currentGraffity.gameObject.SetActive(true);
                StartCoroutine(CheckGraffityVisible());
            }
        }
    }

    public IEnumerator CheckGraffityVisible()
    {
        while(currentGraffity.activeSelf == true)
        {
            // The player must be inside the room; looking from outside just keeps polling.
            if(ObjectInPlayerCameraView(currentGraffity) && PlayerInTheRoom)
            {
                coridorDoor1.Unlock();
                coridorDoor2.Unlock();
                coridorDoor3.Unlock();
                coridorDoor4.Unlock();
                coridorDoor5.Unlock();
                coridorDoor6.Unlock();

                StartCoroutine(EnableTriggers());
                
                // Stops after unlocking, so the doors and triggers are set once per shown
                // graffiti.
                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }

    private IEnumerator StartShowGraffity()
    {
        // Example: one Screwdriver pickup leaves the count at 1 and this loop waiting. A
        // SlidePlate pickup raises it to 2, and graffity1 becomes current.
        while(countTakedItems < 2)
        {
            yield return null;
        }

        currentGraffity = graffity1;
        StartCoroutine(StartShowCurrentGraffity());
    }

    public IEnumerator EnableTriggers()
    {
        DeathCoridorTrigger.SetActive(true);
        DefeatCoridorTrigger.SetActive(true);
        RebirthCoridorTrigger.SetActive(true);
        MurderCoridorTrigger.SetActive(true);
        AttemptCoridorTrigger.SetActive(true);
        SalvationCoridorTrigger.SetActive(true);
        
        Debug.Log("Включил триггеры");

        yield return null;
    }

    public IEnumerator ShowNextGraffity(GameObject nextGraffity)
    {
        Debug.Log("Запустил показ следующей граффити");

        // Hiding the current graffiti also ends any CheckGraffityVisible still polling it.
        currentGraffity.gameObject.SetActive(false);

        //wait while player come back
        while(ObjectInPlayerCameraView(doorOnRightExit) || 
        ObjectInPlayerCameraView(doorHoleOnRightExit) || 
        PlayerInTheRoom == false)
        {
            yield return null;
        }

        // Reached only when the player is in the room and neither doorOnRightExit nor
        // doorHoleOnRightExit is visible. The doors are reset before the next graffiti is shown.
        Debug.Log("Запустил следующую картинку");
        currentGraffity = nextGraffity;
        StartCoroutine(ResetDoors());
        StartCoroutine(StartShowCurrentGraffity());
    }

    public IEnumerator ResetRoomFive()
    {
        // Returns to the first graffiti and reopens the entrance, undoing StartFiveRoom's swap;
        // roomOne and coridorToSecondRoom are left as they are.
        currentGraffity.gameObject.SetActive(false);
        currentGraffity = graffity1;

        doorOnEnter.GetComponent<Door>().ResetState();
        doorOnEnter.SetActive(true);
        
        wallOnEnter.SetActive(false);

        roomIsActive = false;

        // Restores the exit targets that ShowNextGraffity watches to corridor door 3 and the
        // Rebirth corridor's enterPlace.
        doorOnRightExit = coridorDoor3.gameObject;
        doorHoleOnRightExit = RebirthCoridorTrigger.GetComponent<Coridor>().enterPlace;

        currentCoridor = "Death";

        StartCoroutine(ResetDoors());
        
        Debug.Log("Пятая комната завершила резет");

        yield return null;
    }

    public IEnumerator ResetDoors()
    {
        // Like the other helpers, this does all its work in the first frame and yields once only
        // so it can run through StartCoroutine.
        coridorDoor1.ResetState();
        coridorDoor2.ResetState();
        coridorDoor3.ResetState();
        coridorDoor4.ResetState();
        coridorDoor5.ResetState();
        coridorDoor6.ResetState();

        Debug.Log("Сделал резет дверей");

        yield return null;
    }

    public IEnumerator DisableTriggers()
    {
        // Reverses EnableTriggers, deactivating all six corridor triggers.
        DeathCoridorTrigger.SetActive(false);
        DefeatCoridorTrigger.SetActive(false);
        RebirthCoridorTrigger.SetActive(false);
        MurderCoridorTrigger.SetActive(false);
        AttemptCoridorTrigger.SetActive(false);
        SalvationCoridorTrigger.SetActive(false);

        Debug.Log("Выключил триггеры");

        yield return null;
    }

    private bool ObjectInPlayerCameraView(GameObject targetObject)
    {
        return GameManager.Instance.Player.СheckVisible(targetObject);
    }
}
