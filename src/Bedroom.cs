/*
 * Runs the bedroom wake-up cutscenes and the tutorial hints that follow them. Start hooks the
 * stopped event of both timelines to SetActivePointer and wires the skip button. It plays the
 * first wake-up only while SawClownInBedroom is false, and WAKE_UP_AFTER_DEAD plays the second
 * timeline after a death. When a timeline stops, player control and the lives UI come back, and on
 * a first visit a coroutine leads the player through hiding, taking the key and using it. isSkip
 * links SkipFirstTime and SetActivePointer: the skip activates the player itself, so the stop
 * handler must not do it again.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;
using static EventNames;

public class Bedroom : MonoBehaviour
{
    private bool isApplicationQuit = false;
    private bool isSkip = false;
    public GameObject room;
    public GameObject barrier;
    public PlayableDirector wakeUp;
    public PlayableDirector wakeUpAfterDead;
    public Button skip;

    private void Start()
    {
        wakeUp.stopped += SetActivePointer;
        wakeUpAfterDead.stopped += SetActivePointer;
        skip.onClick.AddListener(SkipFirstTime);

        if (!ProgressManager.Instance.PlayerInfo.SawClownInBedroom)
        {
            wakeUp.Play();
        }
    }

    private void SetActivePointer(PlayableDirector ignored)
    {
        // Sets the physics step back to 0.02 seconds, which is 50 fixed updates per second, each
        // time a wake-up cutscene ends.
        Time.fixedDeltaTime = 0.02f;
        ProgressManager.Instance.PlayerInfo.FinalBattleStart = false;

        // SkipFirstTime has already activated the player, so this is done only when the timeline
        // ended on its own.
        if (isSkip == false)
        {
            GameManager.Instance.Player.SetActive(true);
        }

        EventManager.Instance.SendEvent(UIEvents.SHOW_LIVES);
        // Resets the flag so that the next cutscene that ends normally activates the player again.
        isSkip = false;

        if (!ProgressManager.Instance.PlayerInfo.SawClownInBedroom)
        {
            // The hint chain runs only before the clown scene has been seen; EnterBedroom sets
            // that flag.
            StartCoroutine(HintToHideUnderBed());
        }
    }

    /// <summary>
    /// Moves through the hint stages one after another, polling once per frame. Each message is
    /// suppressed while AudioListener.pause is set, and the loop keeps polling instead of showing
    /// it.
    /// </summary>
    private IEnumerator HintToHideUnderBed()
    {
        yield return new WaitForSeconds(3);

        // Stage one repeats the hide hint until the player hides or the clown scene has already
        // happened.
        while (!GameManager.Instance.Player.GetPlayer().IsHidding && !ProgressManager.Instance.PlayerInfo.SawClownInBedroom)
        {
            if (!AudioListener.pause)
                MessageManager.Instance.ShowMessage("BuyHint/HideBed");

            yield return null;
        }

        // Waits until the player leaves the hiding spot before moving on to the key hint.
        yield return new WaitWhile(() => GameManager.Instance.Player.GetPlayer().IsHidding);

        yield return new WaitForSeconds(1);

        // Stage two checks by item name, so the key counts as taken once any inventory item is
        // named "KeyChildRoom".
        while (!GameManager.Instance.Inventory.Items.Any(item => item.name == "KeyChildRoom"))
        {
            if (!AudioListener.pause)
                MessageManager.Instance.ShowMessage("BuyHint/GetKeyBedroom");

            yield return null;
        }

        // Waits for audio to unpause before showing the tab button, so that stage does not start
        // while paused.
        yield return new WaitWhile(() => AudioListener.pause);

        // Stage three keeps the inventory tab button visible and repeats the use hint until the
        // Inventory button is pressed in some frame.
        while (!Input.GetButtonDown("Inventory"))
        {
            EventManager.Instance.SendEvent(UIEvents.VISIBLE_TAB_BUTTON, true);

            if (!AudioListener.pause)
                MessageManager.Instance.ShowMessage("BuyHint/UseKeyBedroom");

            yield return null;
        }

        EventManager.Instance.SendEvent(UIEvents.VISIBLE_TAB_BUTTON, false);

        // Stage four keeps the use hint up until no item named "KeyChildRoom" is left in the
        // inventory.
        while (GameManager.Instance.Inventory.Items.Any(item => item.name == "KeyChildRoom"))
        {
            if (!AudioListener.pause)
                MessageManager.Instance.ShowMessage("BuyHint/UseKeyBedroom");

            yield return null;
        }
    }

    private void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening(Game.ACTIVATE_BEDROOM, ActivateBedroom);
        EventManager.Instance.StartListening(Game.WAKE_UP_AFTER_DEAD, WakeUpAfterDead);
    }

    private void OnDisable()
    {
        // During application quit the EventManager unsubscribe calls are skipped;
        // OnApplicationQuit sets this flag.
        if (!isApplicationQuit)
        {
            EventManager.Instance.StopListening(Game.ACTIVATE_BEDROOM, ActivateBedroom);
            EventManager.Instance.StopListening(Game.WAKE_UP_AFTER_DEAD, WakeUpAfterDead);
        }
    }

    private void ActivateBedroom()
    {
        room.SetActive(true);
        barrier.SetActive(false);
        // Sends false, which makes CameraBedroom switch the camera back to skybox clearing.
        EventManager.Instance.SendEvent<bool>(Game.PARK_REALTIME_LIGHT, false);
    }

    private void WakeUpAfterDead()
    {
        // Moves the bedroom clock forward to reflect the lives just lost.
        EventManager.Instance.SendEvent(Game.CHANGE_TIME_ON_CLOCK);

        // The player stays inactive until SetActivePointer runs when this timeline stops.
        GameManager.Instance.Player.SetActive(false);
        wakeUpAfterDead.Play();

        Analytics.CustomEvent("PlayerDied");
    }

    private void SkipFirstTime()
    {
        isSkip = true;

        // Picks the same timeline that Start or WakeUpAfterDead played, using the same flag, and
        // jumps it to its end.
        if (!ProgressManager.Instance.PlayerInfo.SawClownInBedroom)
        {
            wakeUp.time = wakeUp.playableAsset.duration;
        }
        else
        {
            wakeUpAfterDead.time = wakeUpAfterDead.playableAsset.duration;
        }

        GameManager.Instance.Player.SetActive(true);

        skip.gameObject.SetActive(false);
    }
}
