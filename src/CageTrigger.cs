/*
 * Records whether the object tagged Player is inside this trigger and shows or hides a linked cage
 * object on request.
 */
using UnityEngine;

public class CageTrigger : MonoBehaviour
{
    public GameObject cage;
    public bool playerInside;

    private void OnTriggerEnter(Collider other)
    {
        // Only the Player tag counts; other colliders entering or leaving leave the flag as it is.
        if (other.CompareTag("Player"))
        {
            playerInside = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInside = false;
        }
    }

    public void HideCage()
    {
        cage.SetActive(false);
    }

    public void ShowCage()
    {
        cage.SetActive(true);
    }
}
