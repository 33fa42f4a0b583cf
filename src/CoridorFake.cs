/*
 * Uses the same trigger-and-visibility test as Coridor but always takes the return branch: the
 * player is moved from thisCoridor to coridorToSecondRoom with an (invertX, 1, invertZ) vector,
 * turned by rotateY, and the shared TriggerOnEnterFive resets room five.
 */
using UnityEngine;

public class CoridorFake : MonoBehaviour
{
    public GameObject doorCoridorThis;
    public GameObject enterPlace;
    public GameObject thisCoridor;
    public GameObject coridorToSecondRoom;
    public TriggerOnEnterFive triggerOnEnterFive;
    public float rotateY;
    public float invertZ;
    public float invertX;

    void OnTriggerStay(Collider other)
    {
        // Both objects must be out of view; the test repeats on each physics step while the player
        // overlaps.
        if (other.gameObject.CompareTag("Player") && !СheckVisible(doorCoridorThis) && !СheckVisible(enterPlace))
        {
            ObjectMover.Move(Singleton<GameManager>.Instance.Player.GetPlayer().gameObject, thisCoridor, coridorToSecondRoom, new Vector3(invertX, 1, invertZ));
            Transform player = Singleton<GameManager>.Instance.Player.GetPlayer().transform;
            player.Rotate(0, rotateY, 0);
            triggerOnEnterFive.StartCoroutine("ResetRoomFive");
        }
    }


    bool СheckVisible(GameObject target)
    {
        return Singleton<GameManager>.Instance.Player.СheckVisible(target);
    }

}
