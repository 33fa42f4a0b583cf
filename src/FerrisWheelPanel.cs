/*
 * Lever puzzle that starts a timeline. Each TurnedOn event from the levers appends its lever id,
 * and once three are recorded their order is compared with FerrisWheelFirst, Second and Third. A
 * match turns the lamp green, plays a sound, sets every lever on, and plays the director after one
 * second with the camera deactivated. A mismatch turns every lever off and clears the record. When
 * the director stops, the hint is marked done and the camera is restored, unless the skip button
 * already restored it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class FerrisWheelPanel : MonoBehaviour
{
    public Lever[] levers;
    public GameObject signalButton;
    public PlayableDirector director;
    public Button skip;

    private readonly LeverId[] checkedLevers = new LeverId[]
    {
        LeverId.FerrisWheelFirst,
        LeverId.FerrisWheelSecond,
        LeverId.FerrisWheelThird
    };

    private readonly List<LeverId> leversOn = new List<LeverId>();

    private Material materialLamp;
    private bool skiped;

    private void Start()
    {
        // Reading .material gives this renderer its own material instance, so the green color
        // affects only this lamp.
        materialLamp = signalButton.GetComponent<Renderer>().material;

        foreach (Lever lever in levers)
        {
            lever.TurnedOn += TurnOnLever;
        }

        director.stopped += OnEndDirector;
        skip.onClick.AddListener(SkipEndDirector);
    }

    private void TurnOnLever(object sender, LeverEventArgs args)
    {
        leversOn.Add(args.LeverType);

        // The check runs when exactly three events are recorded, and repeats count. The same lever
        // turned on twice fills two slots, which then fail the order check.
        if (leversOn.Count == checkedLevers.Length)
        {
            CheckLevers();
        }
    }

    private void CheckLevers()
    {
        if (CheckedOrder() == true)
        {
            materialLamp.color = Color.green;
            materialLamp.SetColor("_EmissionColor", Color.green * 6);
            GameManager.Instance.Audio.Play("AccessGranted", gameObject);

            foreach (Lever lever in levers)
            {
                lever.SetOnPosition();
            }

            StartCoroutine(EndDirector());
        }
        else
        {
            foreach (Lever lever in levers)
            {
                lever.TurnOff();
            }

            leversOn.Clear();
        }
    }

    /// <summary>
    /// Compares slot by slot; a mismatch in any position fails the whole order.
    /// </summary>
    private bool CheckedOrder()
    {
        bool isChecked = true;

        for (int i = 0; i < checkedLevers.Length; i++)
        {
            if (checkedLevers[i] != leversOn[i])
            {
                isChecked = false;
            }
        }

        return isChecked;
    }

    private void OnEndDirector(PlayableDirector director)
    {
        // skiped means SkipEndDirector already reactivated the camera. It is reset afterwards so
        // the next playback restores the camera normally.
        if (skiped == false)
        {
            GameManager.Instance.Player.SetActiveOnlyCamera(true);
        }

        GameManager.Instance.Hint.Done("UseLeversWheel");

        skiped = false;
    }

    private IEnumerator EndDirector()
    {
        yield return new WaitForSeconds(1f);

        GameManager.Instance.Player.SetActiveOnlyCamera(false);
        director.Play();
        yield break;
    }

    private void SkipEndDirector()
    {
        skiped = true;
        // Jumps playback to the asset's end and restores the camera immediately.
        director.time = director.playableAsset.duration;
        GameManager.Instance.Player.SetActiveOnlyCamera(true);
        skip.gameObject.SetActive(false);
    }
}
