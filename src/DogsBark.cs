/*
 * Makes the dog house bark repeat while the player stays inside this trigger, and stops the
 * repeating when the player leaves.
 */
using UnityEngine;

public class DogsBark : MonoBehaviour
{
    private AudioSource dog;
    public GameObject dogHouse;

    private void Start()
    {
        dog = dogHouse.GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (!dog.isPlaying)
            {
                // When the source is not playing, it is switched off and on around setting loop
                // instead of calling Play.
                dog.enabled = false;
                dog.loop = true;
                dog.enabled = true;
            }
            else
            {
                dog.loop = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            // Turning loop off lets the current clip finish rather than cutting it.
            dog.loop = false;
        }
    }
}
