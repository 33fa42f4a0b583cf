/*
 * Tests the save automat in the park: it spends one save, writes the game to the folder and
 * restores it through Continue after a reboot. Each test starts from the same state, because the
 * constructor registers the test scenes, starts a new game and walks the player into the park. The
 * menu then opens by operating the automat object. Three saves cases are covered: a successful
 * save, a refusal when no saves are left, and closing the menu with No.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    public SaveTests()
    {
        TestScenes.Register();
        StartNewGame();
        LevelChangeTests.WalkIntoPark();
    }

    void OpenSaveMenu()
    {
        Operate(GameObject.Find("SaveAutomat").transform);
    }

    [Fact]
    public void J19_SavingAtAutomatSpendsASaveAndContinueRestoresTheGame()
    {
        // The ticket, the finished hint and the boards flag are set before saving so the restore
        // can later be checked against each of them.
        Take("Ticket");
        Game.Hint.Done("GetTicket");
        Progress.PickedUpBoards = true;
        OpenSaveMenu();
        // A new game begins with two saves, and this test and the No test both rely on that.
        Assert.Equal("Saves left: 2", GameObject.Find("SaveCount").GetComponent<Text>().text);

        Click("SaveYes");
        Assert.Equal(1, Progress.Saves);
        Assert.NotNull(GameObject.Find("SaveSuccess"));
        // The confirm menu stays up through the purchase window, so the run waits half a second
        // beyond it before checking that the menu has closed.
        Engine.Run(GameSettings.Instance.TimePurchaseWindow + 0.5f);
        Assert.Null(GameObject.Find("SaveConfirmMenu"));

        // Difficulty is changed after saving, so finding Normal after Continue shows that the
        // saved setting replaced it.
        GameSettings.Instance.Difficulty = DifficultyType.Easy;
        GameWorld.Boot(Folder);
        // Scenes are registered again after the reboot so that Continue can build the park.
        TestScenes.Register();
        Engine.Run(1f);
        Click("Continue");
        Engine.Run(GameSettings.Instance.TimeShowLoading + 4f);

        Assert.Equal(LevelInfo.Park, Game.Level.CurrentLevel.Level);
        Assert.Equal(DifficultyType.Normal, GameSettings.Instance.Difficulty);
        Assert.Equal((1, 5, true), (Progress.Saves, Progress.Lives, Progress.PickedUpBoards));
        Assert.Equal(new[] { "Ticket" }, Game.Inventory.Items.Select(i => i.name));
        Assert.True(Game.Hint.Hints["GetTicket"].isDone);
        Assert.False(Game.Hint.Hints["GetBoards"].isDone);
        // The player should come back at the automat's own start point rather than at the park
        // entry.
        var start = GameObject.Find("Start" + PlayerStartPoint.SaveAutomatPark).transform.position;
        Assert.True(Vector3.Distance(start, Player.transform.position) < 0.1f);
        Assert.False(Object.FindObjectOfType<CutsceneDoor>().Locked);
    }

    [Fact]
    public void J19_NoSaveLeftShowsErrorAndSpendsNothing()
    {
        Progress.Saves = 0;
        OpenSaveMenu();

        Click("SaveYes");

        Assert.Equal(0, Progress.Saves);
        Assert.NotNull(GameObject.Find("SaveError"));
        // Besides the error, the test checks that no save file was written.
        Assert.False(File.Exists(Path.Combine(Folder, "save.dat")));
    }

    [Fact]
    public void J19_SaveMenuNoClosesIt()
    {
        OpenSaveMenu();
        Click("SaveNo");

        Assert.Null(GameObject.Find("SaveConfirmMenu"));
        Assert.Equal(2, Progress.Saves);
    }
}
