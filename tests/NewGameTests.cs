/*
 * These tests start new games and check the result: the chosen difficulty, starting lives, saves
 * and hints for each difficulty, and the Bedroom scene active with Park loaded beside it and Menu
 * unloaded. They also check that the player stands at the bedroom start point and is active, and
 * that a game started on its last life loads the EndBad scene behind the bedroom.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NewGameTests : GameTest
{
    [Fact]
    public void J3_NewGameStartsBedroomWithDifficultyProgressAndParkBehind()
    {
        StartNewGame("Hard");

        Assert.Equal(DifficultyType.Hard, GameSettings.Instance.Difficulty);
        // Hard starts with 4 lives, 1 save and 1 hint.
        Assert.Equal((4, 1, 1), (Progress.Lives, Progress.Saves, Progress.Hints));
        Assert.Equal(LevelInfo.Bedroom, Game.Level.CurrentLevel.Level);
        Assert.Equal("Bedroom", SceneManager.GetActiveScene().name);
        Assert.True(SceneManager.GetSceneByName("Park").isLoaded);
        Assert.False(SceneManager.GetSceneByName("Menu").IsValid());
        var start = GameObject.Find("Start" + PlayerStartPoint.Bedroom).transform.position;
        Assert.True(Vector3.Distance(start, Player.transform.position) < 0.1f);
        Assert.True(Player.IsActive);
    }

    [Theory]
    [InlineData("Easy", 6, 3, 10)]
    [InlineData("Extreme", 3, 1, 0)]
    public void J3_LivesSavesAndHintsFollowDifficulty(string difficulty, int lives, int saves, int hints)
    {
        StartNewGame(difficulty);

        Assert.Equal((lives, saves, hints), (Progress.Lives, Progress.Saves, Progress.Hints));
    }

    [Fact]
    public void J3_LastLifeLoadsBadEndingBehind()
    {
        Click("NewGame");
        Click("Normal");
        // Lives are set to 1 after choosing Normal but before the loading time has passed. Running
        // for the loading time plus 2 seconds lets loading finish with that value.
        Progress.Lives = 1;
        Engine.Run(GameSettings.Instance.TimeShowLoading + 2f);

        Assert.True(SceneManager.GetSceneByName("EndBad").isLoaded);
        Assert.Equal("Bedroom", SceneManager.GetActiveScene().name);
    }
}
