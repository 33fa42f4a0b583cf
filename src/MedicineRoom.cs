/*
 * Starts the medicine-room cutscene when the right item is taken: the player is deactivated, the
 * enemy removed and the timeline played, while a delayed coroutine turns on the freezing trigger
 * and a laugh. When the director stops, the player is moved to the room camera's object and
 * reactivated, and a building enemy is created. The item listener is added on enable and removed
 * on disable.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Playables;

public class MedicineRoom : MonoBehaviour
{
    #region Unity variables

    public Camera medRoomCamera;
    public PlayableDirector director;
    public GameObject freezingTrigger;



    #endregion Unity variables

    #region Local variables

    private bool isApplicationQuit;

    #endregion Local variables

    private void Start()
    {
        director.stopped += OnStoppDirector;
    }

    private void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }


    private void OnEnable()
    {
        EventManager.Instance.StartListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, AfterTakeItemEvent);
    }

    private void OnDisable()
    {
        // Skips unsubscribing while the application quits, so the event manager is not touched
        // during teardown.
        if (isApplicationQuit) return;
        EventManager.Instance.StopListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, AfterTakeItemEvent);
    }

    private void AfterTakeItemEvent(InventoryCell cell)
    {
        // Continues only for MeatWithPills, or for SleepingPills when the inventory holds neither
        // Meat nor MeatWithPills; && binds tighter than || here.
        if (cell.name != "SleepingPills" && cell.name != "MeatWithPills" || cell.name == "SleepingPills" && GameManager.Instance.Inventory.Items.Any(i => i.name == "Meat" || i.name == "MeatWithPills")) return;

        GameManager.Instance.Player.SetActive(false);
        GameManager.Instance.Enemy.Remove();
        StartCoroutine(SetActiveObjects());
        director.Play();

        Analytics.CustomEvent("Checkpoint", new System.Collections.Generic.Dictionary<string, object>
        {
            { "name", "MedicineRoom" }
        });
    }

    private IEnumerator SetActiveObjects()
    {
        Debug.Log("Запустил куратину триггера");
        // The trigger and laugh come 3.43 seconds after the cutscene starts.
        yield return new WaitForSeconds(3.43f);
        freezingTrigger.SetActive(true);
        GameManager.Instance.Sound.Play("Laugh");

    }

    private void OnStoppDirector(PlayableDirector obj)
    {
        GameManager.Instance.Player.MoveToObject(this.medRoomCamera.gameObject);
        GameManager.Instance.Player.SetActive(true);
        GameManager.Instance.Enemy.Create(EnemyKind.Building, LocationType.Building);
    }
}
