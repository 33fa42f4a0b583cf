/*
 * Door that plays a cutscene instead of swinging. When it is unlocked, operating it hides the
 * player, sends the park realtime light event with false, plays the timeline and rotates the
 * skybox. A coroutine activates the first child of the "LastRoom"-tagged object after one second,
 * then sets the cutscene camera to a solid-color clear half a second later. When the director
 * stops, StartRevert shows the second child, moves the player to the cutscene camera, reactivates
 * the player, disables that camera and hides the last scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public class CutsceneDoorLastRoom : MonoBehaviour, IInteractable, IOperable, ILockable
{
    private PlayableDirector _playableDirector;
    public bool Locked;
    public GameObject timeline;
    public Camera cutCamera;
    private GameObject _firemanJoe;
    private GameObject _firemanJohn;
    public GameObject lastScene;


    void Start()
    {
        _playableDirector = timeline.GetComponent<PlayableDirector>();
        // Hooking the director's stopped event here is what hands control back to the player once
        // the timeline ends.
        _playableDirector.stopped += StartRevert;
        GameObject firemans = GameObject.FindGameObjectWithTag("LastRoom");
        // Relies on the tagged object having at least two children: index 0 appears during the
        // cutscene and index 1 after it.
        _firemanJoe = firemans.transform.GetChild(0).gameObject;
        _firemanJohn = firemans.transform.GetChild(1).gameObject;
        _firemanJohn.SetActive(false);
    }

    public void Operate()
    {
        if (Locked)
        {
            MessageManager.Instance.ShowMessageWithDuration("Game/DoorLock");
            Singleton<GameManager>.Instance.Audio.Play("DoorLocked", gameObject, false);
            return;
        }

        Singleton<GameManager>.Instance.Player.SetActive(false);
        EventManager.Instance.SendEvent(EventNames.Game.PARK_REALTIME_LIGHT, false);
        _playableDirector.Play(); 
        StartCoroutine(StartCloseScene());
        RenderSettings.skybox.SetFloat("_Rotation", -90f);
    }

    IEnumerator StartCloseScene()
    {
        yield return new WaitForSeconds(1f);
        _firemanJoe.SetActive(true);
        yield return new WaitForSeconds(.5f);
        cutCamera.clearFlags = CameraClearFlags.SolidColor;
    }

    private void StartRevert(PlayableDirector playableDirector)
    {
        _firemanJohn.SetActive(true);
        Singleton<GameManager>.Instance.Player.MoveToObject(cutCamera.gameObject);
        Singleton<GameManager>.Instance.Player.SetActive(true);
        cutCamera.enabled = false;
        lastScene.SetActive(false);
    }


    public void Unlock()
    {
        Locked = false;
    }
}
