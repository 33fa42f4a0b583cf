/*
 * Shows the fog while a Player-tagged collider stays in this trigger and hides it again on exit.
 * Once TurnedOffFog is set, the fog is no longer changed here.
 */
using UnityEngine;

public class FogTent : MonoBehaviour
{
    public GameObject fog;

    private void OnTriggerStay(Collider coll)
    {
        if (coll.tag == "Player")
        {
            if (ProgressManager.Instance.PlayerInfo.TurnedOffFog)
                return;

            fog.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.tag == "Player")
        {
            if (ProgressManager.Instance.PlayerInfo.TurnedOffFog)
                return;

            fog.SetActive(false);
        }
    }
}
