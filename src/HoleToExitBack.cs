/*
 * Tracks whether an object tagged Player is inside this object's trigger volume and exposes it as
 * the public playerInTheHole flag.
 */
using UnityEngine;
using UnityEngine.Playables;

public class HoleToExitBack : MonoBehaviour
{
    public bool playerInTheHole;
    
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInTheHole = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInTheHole = false;
        }
    }
}
