/*
 * A terminal that takes one inventory item and plays the train cutscene. After the cutscene the
 * train is hidden and the boards are registered in progress as not yet taken. If the item was
 * already used, Start sets the finished state directly: no train, a green button, no fence and the
 * wall trigger on. A skip button jumps the cutscene to its end and does the player and enemy setup
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// Script on the subway terminal control button in the park.
/// </summary>
public class TrainTerminal : InteractWithInventoryItem {
    private Material _buttonMaterial;
    private bool _isSkip;
    public PlayableDirector director;
    public Button skip;
    public GameObject train;
    public GameObject boards;
    public GameObject signalButton;
    public BoxCollider wallTrigger;
    public GameObject[] fence;

    public override void Start() {
        base.Start();
        _buttonMaterial = signalButton.GetComponent<Renderer>().material;
        director.stopped += InsertBoards;
        skip.onClick.AddListener(Skip);
        if (usedList.All(v => v == true)) {
            train.SetActive(false);
            _buttonMaterial.color = Color.green;
            foreach (var fencePart in fence) {
                fencePart.SetActive(false);
            }
            wallTrigger.enabled = true;
        }
    }

    public override bool Operate(InventoryCell inventoryCell) {
        GameManager.Instance.Audio.Play("Ticket", gameObject, false);
        Scheduler.Invoke(this, PlayCutscene, 0f);
        usedList[0] = true;
        Analytics.CustomEvent("Checkpoint", new Dictionary<string, object> {
            { "name", "Train" },
        });
        return true;
    }

    private void PlayCutscene() {
        GameManager.Instance.Player.SetActiveOnlyCamera(false);
        // The enemy is removed for the cutscene and created again in InsertBoards or in Skip.
        GameManager.Instance.Enemy.Remove();
        director.Play();
    }

    private void InsertBoards(PlayableDirector playableDirector) {
        // Skip has already created the enemy and restored the player, so this block is skipped
        // after a skip to avoid doing it twice. The flag is reset afterwards.
        if (!_isSkip) {
            GameManager.Instance.Enemy.Create(EnemyKind.Park, LocationType.Park);
            GameManager.Instance.Player.SetActiveOnlyCamera(true);
        }
        train.SetActive(false);
        ProgressManager.Instance.AddInventoryObject(boards.name, new ProgressInfo { Taken = false });
        _isSkip = false;
    }

    private void Skip() {
        _isSkip = true;
        // Setting time to the asset's duration moves playback to the end of the cutscene.
        director.time = director.playableAsset.duration;
        foreach (var fencePart in fence) {
            fencePart.SetActive(false);
        }
        GameManager.Instance.Enemy.Create(EnemyKind.Park, LocationType.Park);
        GameManager.Instance.Player.SetActiveOnlyCamera(true);
        skip.gameObject.SetActive(false);
    }
}
