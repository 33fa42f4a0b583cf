/*
 * Tests of the state right after boot: the menu scene, its music and a greyed Continue button.
 * They also check that general progress saved to the save folder is read back by a fresh Boot.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void J1_BootShowsMainMenuWithMenuMusicAndGreyContinue()
    {
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        var music = Game.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("Menu", music.clip.name);
        var continueGame = GameObject.Find("Continue").GetComponent<Button>();
        Assert.False(continueGame.interactable);
        // An alpha of 100 out of 255 gives the disabled button its greyed look.
        Assert.Equal(100, ((Color32)continueGame.colors.normalColor).a);
    }

    [Fact]
    public void J1_BootLoadsGeneralProgressSavedBefore()
    {
        GeneralProgressManager.Instance.AddJack("Jack1");
        GeneralProgressManager.Instance.AddCompletedGame(DifficultyType.Hard);
        // Clears the progress held in memory, so only reading the save folder can bring Jack1
        // back.
        ForgetGeneralProgress();
        Assert.False(GeneralProgressManager.Instance.HasJack("Jack1"));

        // Booting again from the same folder, then running a second of frames, reloads what was
        // saved.
        GameWorld.Boot(Folder);
        Engine.Run(1f);

        Assert.True(GeneralProgressManager.Instance.HasJack("Jack1"));
        Assert.True(GeneralProgressManager.Instance.IsCompletedGame(DifficultyType.Hard));
        Assert.False(GeneralProgressManager.Instance.IsCompletedGame(DifficultyType.Easy));
    }
}
