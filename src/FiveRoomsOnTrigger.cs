/*
 * Activates fiveRooms when a Player-tagged collider enters this trigger; nothing here turns it
 * off.
 */
using UnityEngine;

public class FiveRoomsOnTrigger : MonoBehaviour
{
    public GameObject fiveRooms;

    void OnTriggerEnter(Collider other) 
    {
        if (other.CompareTag("Player")) 
        {
            fiveRooms.SetActive(true);
        }
    }
}
