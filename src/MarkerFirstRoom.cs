/*
 * Runs a first-room puzzle in which the exit opens only while the player stands on this trigger
 * marker. On the marker, looking away from the graffiti spot makes the graffiti appear, and then
 * looking at the graffiti removes the exit wall. A second coroutine waits, while the player stays
 * on the marker, for the exit door to come into view. It then hides the graffiti, marks the
 * FirstRoom hint done and starts a reset that waits for the next room's trigger. All three
 * coroutines and both trigger callbacks share the flag fields.
 */
using System.Collections;
using UnityEngine;


public class MarkerFirstRoom : MonoBehaviour
{
    public GameObject graffity;
    public GameObject graffityPlace;
    public GameObject wallOnExit;
    public GameObject doorOnExit;
    public TriggerOnEnter nextRoomTrigger;
    public TriggerOnEnter thisRoomTrigger;
    public GameObject wallOnEnter;
    public GameObject doorOnEnter;
    
    bool continueForGraffity = true;        //переменная для остановки цикла корутины
    public bool playerInMarker;
    public bool wallOnExitOff;
    public bool doorOnExitIsVisible;
    private bool isStartContinue = false;


    private void OnTriggerEnter(Collider other) //зашел в метку
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Зашел в метку");
            playerInMarker = true;
            // The first entry starts the full graffiti routine. After RoomReset sets
            // isStartContinue, later entries only restart the door check.
            if (isStartContinue == false)
            {
                StartCoroutine(CheckPlayerForwardInRightRoute());
                return;
            }
            StartCoroutine(CheckDoorVisible());
        }
    }

    private void OnTriggerExit(Collider other)      //вышел с метки
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Вышел с метки");
            playerInMarker = false;
        }
    }

    //корутина стены на выходе
    IEnumerator CheckPlayerForwardInRightRoute()
    {
        while (doorOnExitIsVisible == false)
        {
            if (playerInMarker)
            {
                // The graffiti is switched on only while its place is out of view. The wall opens
                // only once the graffiti is active and looked at.
                if (IsVisible(graffityPlace) == false)               
                {
                    graffity.gameObject.SetActive(true);
                } 
                else if (graffity.activeSelf && IsVisible(graffity)) 
                { 
                    wallOnExit.SetActive(false);
                    wallOnExitOff = true;
                    StartCoroutine(CheckDoorVisible());
                }
            } 
            else                        //если игрок НЕ на метке, возвращает стену
            {
                // While the player is off the marker, the wall is restored every frame, so
                // stepping off undoes an opened exit.
                wallOnExit.SetActive(true);
                wallOnExitOff = false;
                
                if (graffity.activeSelf && IsVisible(graffityPlace) == false)      //выключает графити, если игрок не видит место графити
                {
                    graffity.gameObject.SetActive(false);
                }
            }
            
            
            yield return null;
            
        }
        Debug.Log("Завершил куратину показа графити");
    }

    //корутина ожидания прохода в дверь
    IEnumerator CheckDoorVisible()
    {
        // Stops when the player leaves the marker or the door is seen. Re-entering the marker
        // restarts it from OnTriggerEnter.
        while (continueForGraffity && playerInMarker)
        {
            if (IsVisible(doorOnExit))
            {
                doorOnExitIsVisible = true;
                graffity.SetActive(false);
                continueForGraffity = false;
                Debug.Log("Завершил куратину проверки видимости двери");
                StartCoroutine(RoomReset());
                Singleton<GameManager>.Instance.Hint.Done("FirstRoom");
                yield break;
            }
            yield return null;
        }
        
    }

    //корутина ожидания игрока в начале новой комнаты для проверки видимости графити и выхода
    IEnumerator RoomReset()
    {
        while (true)
        {
            // Polls every frame until the second room reports active, then puts back the closed
            // door and clears every flag so the puzzle can run again.
            if (nextRoomTrigger.roomIsActive)  //ждет игрока в комнате 2
            {
                graffity.gameObject.SetActive(false); //выключает графити
                wallOnExit.gameObject.SetActive(false);
                doorOnExit.SetActive(true); //закрывает дверь
                doorOnExit.GetComponent<Door>().ResetState();
                playerInMarker = false;         //сбрасывает все переменные
                wallOnExitOff = false;
                doorOnExitIsVisible = false;
                continueForGraffity = true;
                thisRoomTrigger.roomEnabled = false;

                Debug.Log("Комната 1 завершила резет");
                gameObject.SetActive(true);
                isStartContinue = true;
                yield break;     //выходит из корутины RoomReset
            }

            yield return null;
        }
    }

    /// <summary>
    /// Visibility is whatever the GameManager's player check reports for that object.
    /// </summary>
    private bool IsVisible(GameObject item)=> GameManager.Instance.Player.СheckVisible(item);
}
