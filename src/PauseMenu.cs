/*
 * Binds the pause panel's buttons and settings controls to the game's settings, audio,
 * localization and event services. Start registers all listeners, and a coroutine then fills the
 * controls from stored settings. Because the listeners are already attached, any assignment that
 * changes a control also invokes its handler. The main-menu button opens a yes/no question; yes
 * sends PAUSE and then restarts the game. The hint count and hint button state are refreshed on
 * enable and on every localization change.
 */
using System.Collections;
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public Text hintCountText;
    public GameObject question;
    public Button yes;
    public Button no;
    public Button mainMenu;
    public Button resume;
    public Button hint;
    public Slider slider;
    public Dropdown language;
    public Dropdown quality;
    public Toggle imageEffects;
    public Slider music;
    public Slider sound;

    /// <summary>
    /// Index i of the language dropdown selects allLanguages[i], so the order must line up with the
    /// dropdown options and the names LeanLocalization uses.
    /// </summary>
    private List<string> allLanguages = new List<string>()
    {
        "English",
        "Russian",
        "Hindi",
        "Portuguese",
        "Francais",
        "German",
        "Espanol",
        "Chinese",
        "Indonesian",
        "Turkish",
        "Japanese",
        "Tai",
        "Arabic",
        "Italian",
        "Polski"
    };

    /// <summary>
    /// Limits the SensitivityChange analytics event to one per instance of this menu.
    /// </summary>
    private bool eventSensitivitySent;

    void Start()
    {
        question.SetActive(false);

        yes.onClick.AddListener(() =>
        {
            EventManager.Instance.SendEvent(EventNames.UIEvents.PAUSE);
            GameManager.Instance.RestartGame();
        });
        no.onClick.AddListener(delegate { question.SetActive(false); });
        mainMenu.onClick.AddListener(delegate { question.SetActive(true); });
        resume.onClick.AddListener(delegate { EventManager.Instance.SendEvent(EventNames.UIEvents.PAUSE); });
        hint.onClick.AddListener(delegate { EventManager.Instance.SendEvent(EventNames.UIEvents.HINT, true); });
        slider.onValueChanged.AddListener(SensitivityChange);
        language.onValueChanged.AddListener(ChangeLanguage);
        quality.onValueChanged.AddListener(ChangeQuality);
        imageEffects.onValueChanged.AddListener(ChangeImageEffects);
        music.onValueChanged.AddListener(ChangeMusicVolume);
        sound.onValueChanged.AddListener(ChangeSoundVolume);
        StartCoroutine(LoadSettingsWithDelay());
    }

    IEnumerator LoadSettingsWithDelay()
    {
        // Values are assigned only after every listener is registered, so changed controls push
        // their values back through the handlers.
        yield return new WaitForEndOfFrame();
        slider.value = GameSettings.Instance.SensitivityHor;
        language.value = GetCurrentLanguageIndex();
        quality.value = (int) GameSettings.Instance.Quality;
        imageEffects.isOn = GameSettings.Instance.ImageEffects;
        music.value = GameManager.Instance.Music.GetCurrentVolume();
        sound.value = GameManager.Instance.Sound.GetCurrentVolume();
    }

    int GetCurrentLanguageIndex()
    {
        for (int i = 0; i < allLanguages.Count; i++)
        {
            if (allLanguages[i] == LeanLocalization.CurrentLanguage)
            {
                return i;
            }
        }

        // An unlisted current language falls back to index 0. If that changes the dropdown,
        // ChangeLanguage then switches the language to English.
        return 0;
    }

    private void OnEnable()
    {
        // Reopening the pause menu always starts with the main-menu question hidden.
        question.SetActive(false);
        // Subscribing here and unsubscribing in OnDisable means the text is refreshed only while
        // the panel is active.
        LeanLocalization.OnLocalizationChanged += UpdateText;
        UpdateText();
    }

    private void OnDisable()
    {
        LeanLocalization.OnLocalizationChanged -= UpdateText;
    }

    void UpdateText()
    {
        // The localized phrase is a format string whose {0} receives the current hint count.
        hintCountText.text = string.Format(MessageManager.Instance.GetMessageByPhraseName("Controls/HintsCount"),
            ProgressManager.Instance.PlayerInfo.Hints);

        // With zero hints left, the hint button is disabled.
        hint.interactable = ProgressManager.Instance.PlayerInfo.Hints > 0;
    }

    void SensitivityChange(float value)
    {
        GameSettings.Instance.SensitivityHor = value;

        if (!eventSensitivitySent)
        {
            Analytics.CustomEvent("SensitivityChange");
            eventSensitivitySent = true;
        }
    }

    void ChangeMusicVolume(float value)
    {
        GameManager.Instance.Music.ChangeVolume(value);
    }

    void ChangeSoundVolume(float value)
    {
        GameManager.Instance.Sound.ChangeVolume(value);
    }

    void ChangeLanguage(int value)
    {
        LeanLocalization.CurrentLanguage = allLanguages[value];
    }

    void ChangeQuality(int value)
    {
        // The dropdown index is cast directly to QualityType, so the option order must follow the
        // enum order.
        GameSettings.Instance.Quality = (QualityType) value;

        // The Unity quality level is the index plus one, or plus two for Ultra. For example, index
        // 0 gives level 1, and Ultra at index 3 would give level 5, skipping 4; passing true also
        // applies the expensive changes.
        if (GameSettings.Instance.Quality == QualityType.Ultra)
        {
            QualitySettings.SetQualityLevel(value + 2, true);
        }
        else
        {
            QualitySettings.SetQualityLevel(value + 1, true);
        }
    }

    void ChangeImageEffects(bool value)
    {
        GameSettings.Instance.ImageEffects = value;
        // The setting is stored before the event is sent, so any handler that reads ImageEffects
        // sees the new value.
        EventManager.Instance.SendEvent(EventNames.Game.UPDATE_POST_PROCESS);
    }
}
