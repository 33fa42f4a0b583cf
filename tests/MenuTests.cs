/*
 * These tests drive the main menu through button clicks. They cover a new game with and without an
 * existing save, the confirmation dialog that guards deleting the save, the link and quit buttons,
 * and Continue with a save file that cannot be loaded. They do not call StartNewGame, so each test
 * begins in the menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    string SaveFile => Path.Combine(Folder, "save.dat");

    /// <summary>
    /// The file holds plain text rather than real save data, which makes Continue available while
    /// loading from it fails. One second lets the booted menu appear.
    /// </summary>
    void BootWithSave()
    {
        File.WriteAllText(SaveFile, "saved");
        GameWorld.Boot(Folder);
        Engine.Run(1f);
    }

    [Fact]
    public void J2_NewGameWithoutSaveOpensDifficultyMenu()
    {
        Click("NewGame");

        Assert.Null(GameObject.Find("MainMenu"));
        Assert.NotNull(GameObject.Find("DifficultyMenu"));
    }

    [Fact]
    public void J2_NewGameAsksBeforeDeletingSave()
    {
        BootWithSave();
        Assert.True(GameObject.Find("Continue").GetComponent<Button>().interactable);

        Click("NewGame");
        Assert.NotNull(GameObject.Find("NewGameConfirm"));
        // Answering no closes the dialog and leaves the save file on disk.
        Click("NewGameNo");
        Assert.Null(GameObject.Find("NewGameConfirm"));
        Assert.True(File.Exists(SaveFile));

        Click("NewGame");
        // Answering yes deletes the save and moves on to the difficulty menu.
        Click("NewGameYes");
        Assert.False(File.Exists(SaveFile));
        Assert.NotNull(GameObject.Find("DifficultyMenu"));
        Assert.Null(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void J2_QuitAndTheFourLinks()
    {
        foreach (var link in new[] { "Facebook", "Vk", "Instagram", "Youtube" }) Click(link);
        Click("Quit");

        // Counting distinct URLs checks that each of the four link buttons opens a different
        // address.
        Assert.Equal(4, Application.OpenedUrls.Distinct().Count());
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void J2_ContinueWithUnreadableSaveStaysInMenu()
    {
        BootWithSave();

        Click("Continue");
        Engine.Run(1f);

        // The failed load leaves the Menu scene active with no current level.
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Null(Game.Level.CurrentLevel);
    }
}
