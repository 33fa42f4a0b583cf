/*
 * These tests drive the pause menu opened with Cancel: resuming, returning to the main menu
 * through a confirmation, settings controls that apply at once, and the hint button. They also
 * test the hint system's progress percentage directly. Each test starts from a new game. Because
 * settings and language are static, the settings test resets them at its end.
 */
using System.IO;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class PauseMenuTests : GameTest
{
    public PauseMenuTests()
    {
        StartNewGame();
    }

    /// <summary>
    /// Pressing Cancel and taking one step lets the pause menu appear before the caller looks for
    /// it.
    /// </summary>
    static void Pause()
    {
        Press("Cancel");
        Engine.Step();
    }

    [Fact]
    public void J22_CancelPausesAndResumeResumes()
    {
        Pause();
        Assert.NotNull(GameObject.Find("PauseMenu"));
        // Pausing sets the time scale to 0 and pauses the AudioListener; the Game object carries
        // two AudioSources at that point.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Equal(2, Game.gameObject.GetComponents<AudioSource>().Length);

        // Resume undoes both, restoring time scale 1 and unpausing audio.
        Click("Resume");
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void J22_MainMenuAsksAndYesReturnsToTheMenu()
    {
        Pause();
        Click("PauseMainMenu");
        Assert.NotNull(GameObject.Find("MainMenuQuestion"));
        // Answering no closes only the question and stays paused.
        Click("PauseNo");
        Assert.Null(GameObject.Find("MainMenuQuestion"));

        Click("PauseMainMenu");
        Click("PauseYes");
        // One second after confirming, the Menu scene is active, the player is gone, the time
        // scale is back to 1 and the inventory is empty.
        Engine.Run(1f);
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Null(Game.Player.GetPlayer());
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Game.Inventory.Items);
    }

    [Fact]
    public void J22_SettingsApply()
    {
        Pause();
        // The camera gets a post-processing profile with motion blur and five other effects, plus
        // a CameraBedroom component, so turning image effects off has something to act on; only
        // the blur is checked.
        var camera = GameWorld.Camera("ParkCamera", null, false);
        var profile = ScriptableObject.CreateInstance<UnityEngine.Rendering.PostProcessing.PostProcessProfile>();
        var blur = profile.AddSettings<UnityEngine.Rendering.PostProcessing.MotionBlur>();
        foreach (var add in new System.Action[] { () => profile.AddSettings<UnityEngine.Rendering.PostProcessing.Grain>(), () => profile.AddSettings<UnityEngine.Rendering.PostProcessing.Bloom>(), () => profile.AddSettings<UnityEngine.Rendering.PostProcessing.ChromaticAberration>(), () => profile.AddSettings<UnityEngine.Rendering.PostProcessing.DepthOfField>(), () => profile.AddSettings<UnityEngine.Rendering.PostProcessing.AmbientOcclusion>() }) add();
        camera.gameObject.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>().sharedProfile = profile;
        camera.gameObject.AddComponent<CameraBedroom>();

        // Each control is changed directly, and the assertions below read the effects immediately,
        // with no apply step in between.
        GameObject.Find("Sensitivity").GetComponent<Slider>().value = 5;
        GameObject.Find("Quality").GetComponent<Dropdown>().value = 0;
        GameObject.Find("ImageEffects").GetComponent<Toggle>().isOn = false;
        GameObject.Find("MusicVolume").GetComponent<Slider>().value = -20;
        GameObject.Find("SoundVolume").GetComponent<Slider>().value = -30;
        GameObject.Find("Language").GetComponent<Dropdown>().value = 1;

        Assert.Equal(5f, GameSettings.Instance.SensitivityHor);
        // Dropdown entry 0 selects Low quality, which sets fog distance 40, no fog particles and
        // Unity quality level 1.
        Assert.Equal((QualityType.Low, 40f, 0), (GameSettings.Instance.Quality, Quality.QualitySettings.FogDistance, Quality.QualitySettings.FogParticles));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(blur.active);
        Game.Music.audioMixer.GetFloat("MusicVolume", out var music);
        Game.Sound.audioMixer.GetFloat("SoundVolume", out var sound);
        Assert.Equal((-20f, -30f), (music, sound));
        Assert.Equal("Russian", LeanLocalization.CurrentLanguage);
        // The hint counter still shows the 5 hints the new game started with.
        Assert.Equal("Hints left: 5", GameObject.Find("HintCount").GetComponent<Text>().text);
        // Language, quality, image effects and sensitivity are static, so they are reset here for
        // later tests.
        LeanLocalization.CurrentLanguage = "English";
        GameSettings.Instance.Quality = QualityType.High;
        GameSettings.Instance.ImageEffects = true;
        GameSettings.Instance.SensitivityHor = 2;
    }

    [Fact]
    public void J20_HintButtonSpendsAHintAndShowsTheNextOne()
    {
        // With one hint left and HideBed already done, the next hint is about the bedroom key.
        Progress.Hints = 1;
        Game.Hint.Done("HideBed");
        Pause();
        Assert.Equal("Hints left: 1", GameObject.Find("HintCount").GetComponent<Text>().text);

        Click("HintButton");
        Assert.Equal(0, Progress.Hints);
        Assert.Equal("Find the key of the bedroom door", Message);
        // A second click with no hints left leaves the count at 0 and does not go negative.
        Click("HintButton");
        Assert.Equal(0, Progress.Hints);

        Click("Resume");
        Pause();
        // Reopening the menu with 0 hints shows the hint button as not interactable.
        Assert.False(GameObject.Find("HintButton").GetComponent<Button>().interactable);
        Click("Resume");
    }

    [Fact]
    public void J20_HintProgressTestModeAndLoad()
    {
        var hints = Game.Hint;
        // Init resets progress to the first hint, HideBed, at 0 percent.
        hints.Init();
        Assert.Equal("HideBed", hints.NextHint().hintInfo.hintId);
        Assert.Equal(0, hints.GetPercentProgress());

        // Test jumps to FirstRoom. The percentage is done * 100 / 51 with integer division: 12
        // hints done gives 1200 / 51 = 23.
        hints.Test("FirstRoom");
        Assert.Equal("FirstRoom", hints.NextHint().hintInfo.hintId);
        Assert.Equal(12 * 100 / 51, hints.GetPercentProgress());

        // Loading two finished hints makes UseKeyBedroom next, and 2 * 100 / 51 = 3 after integer
        // division.
        hints.LoadProgress(new System.Collections.Generic.List<string> { "HideBed", "GetKeyBedroom" });
        Assert.Equal("UseKeyBedroom", hints.NextHint().hintInfo.hintId);
        Assert.Equal(3, hints.GetPercentProgress());
    }
}
