/*
 * Moves the player to another corridor when they stand inside this trigger and the player's
 * visibility check reports that both the door and the entry place are out of sight. A shared
 * TriggerOnEnterFive holds the current corridor name and runs named coroutines for this component.
 * If the shared name matches this corridor, the player goes on to nextCoridor and the shared state
 * is pointed at the next Coridor. Otherwise the player is sent to coridorToSecondRoom and room
 * five is reset.
 */
using UnityEngine;

public class Coridor : MonoBehaviour
{
    public GameObject doorCoridorThis;
    public GameObject enterPlace;
    public GameObject thisCoridor;
    public GameObject nextCoridor;
    public GameObject nextCoridorTrigger;
    public GameObject nextGraffity;
    public GameObject coridorToSecondRoom;
    public TriggerOnEnterFive triggerOnEnterFive;
    public float rotateY;
    public float invertZ;
    public float invertX;
    public string currentCoridorName;
    public string nextCoridorName;

    void OnTriggerStay(Collider other)
    {
        // OnTriggerStay fires on every physics step while the player overlaps, so this test
        // repeats until both objects are out of view.
        if (other.gameObject.CompareTag("Player") && !СheckVisible(doorCoridorThis) && !СheckVisible(enterPlace))
        {
            Debug.Log("телепортировал игрока");
            // ResetDoors is started on both branches, before either move.
            triggerOnEnterFive.StartCoroutine("ResetDoors");

            // Only a name match leads forward; any other shared name takes the return branch.
            if (currentCoridorName == triggerOnEnterFive.currentCoridor)
            {
                ObjectMover.Move(Singleton<GameManager>.Instance.Player.GetPlayer().gameObject, thisCoridor, nextCoridor);

                // The shared name changes after the move, so entering this trigger again compares
                // against nextCoridorName.
                triggerOnEnterFive.currentCoridor = nextCoridorName;

                // A null nextCoridorTrigger ends the chain: the doors are not reassigned, no
                // graffiti is shown and DisableTriggers is not started.
                if (nextCoridorTrigger != null)
                {
                    triggerOnEnterFive.doorOnRightExit = nextCoridorTrigger.GetComponent<Coridor>().doorCoridorThis;
                    triggerOnEnterFive.doorHoleOnRightExit = nextCoridorTrigger.GetComponent<Coridor>().enterPlace;
                    triggerOnEnterFive.StartCoroutine("ShowNextGraffity", nextGraffity);
                    triggerOnEnterFive.StartCoroutine("DisableTriggers");
                }
            }
            else
            {
                // invertX, invertZ and rotateY are set on each instance, so every corridor can
                // choose its own offset and turn for the return placement.
                ObjectMover.Move(Singleton<GameManager>.Instance.Player.GetPlayer().gameObject, thisCoridor, coridorToSecondRoom, new Vector3(invertX, 1, invertZ));
                Transform player = Singleton<GameManager>.Instance.Player.GetPlayer().transform;
                player.Rotate(0, rotateY, 0);
                triggerOnEnterFive.StartCoroutine("ResetRoomFive");
            }

        }
    }


    bool СheckVisible(GameObject target)
    {
        return Singleton<GameManager>.Instance.Player.СheckVisible(target);
    }

}
