/*
 * Shows a slide from an inventory item on a projector plane for timeShowSlide seconds with a
 * pulsing light, then shows a caption. _canUse blocks further use while a slide is shown, and
 * RemoveSlide restores it through the scheduler. Once all five slides have been shown, a final
 * text follows, guarded by the SawAllSlides flag.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;

public class Projector : InteractWithInventoryItem {
    private Material _stripe;
    public float timeShowSlide = 15f;
    private Light _lightProject;
    public bool _canUse;
    public Texture FilmArmy;
    public Texture FilmTalk;
    public Texture FilmAlarmClock;
    public Texture FilmPlate;
    public Texture FilmPills;
    public GameObject projectorLight;
    public GameObject projectorPlane;
    public GameObject projectorLens;
    public Material lensLightOn;
    private Material _lensLightOff;

    public float startIntensity = 3f;
    public float endIntensity = 13f;
    public float deltaIntensity = 2f;

    private void Awake() {
        _stripe = projectorPlane.GetComponent<Renderer>().material;
        _lightProject = projectorLight.GetComponent<Light>();
        // The lens's starting material is saved before RemoveSlide runs, because RemoveSlide puts
        // that material back on the lens.
        _lensLightOff = projectorLens.GetComponent<Renderer>().material;
        RemoveSlide();
        // Five flags, one per slide, at the indices set in the switch below.
        usedList = new bool[5];
    }

    public override bool Operate(InventoryCell inventoryCell) {
        if (!_canUse) return false;
        ShowSlideFromKeyName(inventoryCell.name);
        return true;
    }

    private void ShowSlideFromKeyName(string itemName) {
        projectorPlane.SetActive(true);
        _lightProject.enabled = true;
        projectorLens.GetComponent<Renderer>().material = lensLightOn;
        _canUse = false;
        GameManager.Instance.Audio.Play("Projector", gameObject, false);
        // An item name that is not listed still lights the projector with the last texture, but it
        // marks no slide.
        switch (itemName) {
            case "SlideArmy":
                _stripe.SetTexture("_MainTex", FilmArmy);
                StartCoroutine(ShowText("Slides/SlideArmy"));
                usedList[0] = true;
                break;
            case "SlideTalk":
                _stripe.SetTexture("_MainTex", FilmTalk);
                StartCoroutine(ShowText("Slides/SlideTalk"));
                usedList[1] = true;
                break;
            case "SlideAlarmClock":
                _stripe.SetTexture("_MainTex", FilmAlarmClock);
                StartCoroutine(ShowText("Slides/SlideAlarm"));
                usedList[2] = true;
                break;
            case "SlidePlate":
                _stripe.SetTexture("_MainTex", FilmPlate);
                StartCoroutine(ShowText("Slides/SlideClosedArea"));
                usedList[3] = true;
                break;
            case "SlidePills":
                _stripe.SetTexture("_MainTex", FilmPills);
                StartCoroutine(ShowText("Slides/SlideHeadache"));
                usedList[4] = true;
                break;
        }
        // After 15 s by default, RemoveSlide hides the plane and sets _canUse, which also ends
        // BlinkLight.
        Scheduler.Invoke(this, RemoveSlide, timeShowSlide);
        StartCoroutine(BlinkLight());

        if (usedList.All(v => v == true) && !ProgressManager.Instance.PlayerInfo.SawAllSlides) {
            ProgressManager.Instance.PlayerInfo.SawAllSlides = true;
            // This text waits 22 s, which is past the slide caption (shown from 5 s to 10 s) and
            // the slide removal at 15 s by default.
            StartCoroutine(ShowText("Slides/FinalText", 22f));
        }
    }

    private void RemoveSlide() {
        projectorPlane.SetActive(false);
        _lightProject.enabled = false;
        projectorLens.GetComponent<Renderer>().material = _lensLightOff;
        _canUse = true;
    }

    private IEnumerator BlinkLight() {
        var indexUp = 1;
        _lightProject.intensity = startIntensity;
        while (!_canUse) {
            // With the defaults, intensity rises 3, 5, 7 … 13 one frame at a time, then turns and
            // falls back to 3, and repeats.
            _lightProject.intensity += deltaIntensity * indexUp;
            if (_lightProject.intensity <= startIntensity) {
                indexUp = 1;
            }
            if (_lightProject.intensity >= endIntensity) {
                indexUp = -1;
            }
            yield return null;
        }
    }

    private IEnumerator ShowText(string messageName, float duration = 5) {
        // The caption appears after duration seconds and stays for 5 s.
        yield return new WaitForSeconds(duration);
        MessageManager.Instance.ShowBigMessageWithDuration(messageName, 5f);
    }
}
