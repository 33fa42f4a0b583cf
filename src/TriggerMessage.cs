/*
 * Shows the message named by phraseName each time an object tagged Player enters the trigger.
 */
using UnityEngine;

public class TriggerMessage : MonoBehaviour {
    public string phraseName;

    private void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player")
        {
            MessageManager.Instance.ShowMessageWithDuration(phraseName);
        }
    }
}
