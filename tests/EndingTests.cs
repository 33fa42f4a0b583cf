/*
 * Tests that dropping the alarm clock on the bedside table plays a cutscene, loads an ending scene
 * picked from difficulty and progress, records a finished game and returns to the menu. The
 * constructor gives every test the same start. It registers the endings, starts a game and places
 * the table. The table is wired to the clock item, a hidden object shown on it and a cutscene
 * director. The player then takes the clock and stands before the table. Each test drops the clock
 * and advances the engine by set amounts of time, checking the loaded scenes at each stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestScenes;

public class EndingTests : GameTest
{
    readonly BedsideTable table;

    public EndingTests()
    {
        RegisterEndings();
        StartNewGame();
        Progress.SawClownInBedroom = true;
        table = Place<BedsideTable>("BedsideTable", new Vector3(3, 1.3f, 2));
        table.itemsToInteract = new[] { GameWorld.Item("AlarmClock") };
        table.objectToShow = GameWorld.Obj("AlarmOnTable");
        // Hidden at start so a test can see the drop switch it on.
        table.objectToShow.SetActive(false);
        table._director = GameWorld.Director("AlarmCutscene", 9);
        Engine.Step();
        Take("AlarmClock");
        StandBefore(table.transform.position);
        Engine.Step();
    }

    [Fact]
    public void J18_AlarmClockPlaysTheEndingRecordsTheGameAndReturnsToMenu()
    {
        DropOnScreenCenter("AlarmClock");
        Assert.True(table.objectToShow.activeSelf);
        Assert.False(Player.IsActive);

        // The waits add up: the ending scene is loaded by 7.5 s, active by 9.5 s, and the menu is
        // active with the game recorded by 12 s.
        Engine.Run(7.5f);
        Assert.True(SceneManager.GetSceneByName("EndMedium").isLoaded);
        Engine.Run(2f);
        Assert.Equal("EndMedium", SceneManager.GetActiveScene().name);

        Engine.Run(2.5f);
        Assert.True(GeneralProgressManager.Instance.IsCompletedGame(DifficultyType.Normal));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(DifficultyType.Normal, true, false, false, "EndEasyAfterGhost")]
    [InlineData(DifficultyType.Normal, true, false, true, "EndGood")]
    [InlineData(DifficultyType.Hard, false, true, false, "EndBonusJack")]
    [InlineData(DifficultyType.Hard, true, false, true, "EndGood")]
    [InlineData(DifficultyType.Easy, true, true, false, "EndMedium")]
    public void J18_EndingFollowsProgressAndDifficulty(DifficultyType difficulty, bool easyDone, bool allJacks, bool killedClown, string ending)
    {
        GameSettings.Instance.Difficulty = difficulty;
        if (easyDone) GeneralProgressManager.Instance.AddCompletedGame(DifficultyType.Easy);
        // Adds thirteen distinct jacks only when allJacks is set; the flag is tested first, so
        // false adds none.
        for (int i = 0; allJacks && i < 13; i++) GeneralProgressManager.Instance.AddJack("Jack" + i);
        Progress.KilledClown = killedClown;

        DropOnScreenCenter("AlarmClock");
        Engine.Run(7.5f);

        Assert.True(SceneManager.GetSceneByName(ending).isLoaded);
        // The ending is loaded in addition to Start, Bedroom and Park, in that order, rather than
        // replacing them.
        Assert.Equal(new[] { "Start", "Bedroom", "Park", ending }, System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, SceneManager.sceneCount), i => SceneManager.GetSceneAt(i).name));
    }
}
