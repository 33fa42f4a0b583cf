/*
 * Drives a cold zone: fog starts on, the Player entering the trigger switches to freezing music,
 * raises the FREEZING event and enables the push panel collider, and leaving restores building
 * music, clears the event and shuts the zone down.
 */
using UnityEngine;
using UnityEngine.Playables;


public class Freezing : MonoBehaviour
{
    public GameObject fogConditioner;
    public GameObject fogRoom;
    public GameObject pushPanel;

    public AudioClip lastTicking; 


    
    void Start()
    {
        fogConditioner.SetActive(true);
        fogRoom.SetActive(true);
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            Debug.Log("Начал замерзать");
            GameManager.Instance.Music.Play("Freeze");
            EventManager.Instance.SendEvent(EventNames.Player.FREEZING, true);
            pushPanel.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.tag == "Player")
        {
            Debug.Log("Перестал замерзать");
            GameManager.Instance.Music.Play("Building");
            EventManager.Instance.SendEvent(EventNames.Player.FREEZING, false);
            // Disabling its own collider stops further trigger calls, so the zone cannot be
            // entered again.
            this.GetComponent<BoxCollider>().enabled = false;
            fogConditioner.SetActive(false);
            fogRoom.SetActive(false);
        }
    }
}
