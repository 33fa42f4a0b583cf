/*
 * While the player is inside this trigger, it is retagged PlayerInvisible and its SoundSphere is
 * disabled. Both are restored on exit.
 */
using UnityEngine;

public class PlayerInvisible : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            var player = GameManager.Instance.Player.GetPlayer();
            player.tag = "PlayerInvisible";

            player.GetComponentInChildren<SoundSphere>().enabled = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Exit checks the new tag, because entry replaced "Player".
        if (other.tag == "PlayerInvisible")
        {
            var player = GameManager.Instance.Player.GetPlayer();
            player.tag = "Player";

            player.GetComponentInChildren<SoundSphere>().enabled = true;
        }
    }
}
