/*
 * Plays the clown's first appearance in the park after the player takes "Boards" or "Ticket", but
 * only if no enemy exists yet. It spawns a cutscene enemy, sends it toward endPoint, restricts the
 * player to the camera and plays the timeline. When the timeline stops, the enemy switches to
 * AlertState, player control returns unless a skip already restored it, and PickedUpBoards is set;
 * BoatPanel reads that flag to decide on spawning the park enemy.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class FirstAppearance : MonoBehaviour
{
    private bool isApplicationQuit = false;
    private bool isSkip = false;

    public Transform startPoint, endPoint;
    public PlayableDirector director;
    public Button skip;

    private void Start()
    {
        director.stopped += SetMovement;
        skip.onClick.AddListener(Skip);
    }

    private void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, EventStart);
    }

    private void OnDisable()
    {
        if (!isApplicationQuit)
            EventManager.Instance.StopListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, EventStart);
    }

    private void EventStart(InventoryCell itemSlot)
    {
        if (itemSlot.name != "Boards" && itemSlot.name != "Ticket")
        {
            return;
        }

        // Skips the cutscene whenever an enemy already exists, so a later pickup does not replay
        // it.
        if (GameManager.Instance.Enemy.GetEnemy() == null)
        {
            GameManager.Instance.Enemy.CreateForCutscene(startPoint, LocationType.Park);
            GameManager.Instance.Enemy.SetDestination(endPoint.position);
            GameManager.Instance.Player.SetActiveOnlyCamera(false);
            director.Play();
        }
    }

    private void SetMovement(PlayableDirector ignored)
    {
        // Relies on the cutscene enemy still existing when the timeline stops.
        GameManager.Instance.Enemy.GetEnemy().StateMachine.ChangeState(AlertState.Instanse);

        if (isSkip == false)
        {
            GameManager.Instance.Player.SetActiveOnlyCamera(true);
        }

        // Set after either trigger item, the ticket as well as the boards.
        ProgressManager.Instance.PlayerInfo.PickedUpBoards = true;
        isSkip = false;
    }


    private void Skip()
    {
        isSkip = true;

        // Jumps to the end and restores control here; isSkip keeps SetActivePointer from doing it
        // again.
        director.time = director.playableAsset.duration;
        GameManager.Instance.Player.SetActiveOnlyCamera(true);

        skip.gameObject.SetActive(false);
    }
}
