using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DeathTests : GameTest
{
    public DeathTests()
    {
        TestScenes.RegisterEndings();
        StartNewGame();
    }

    [Fact]
    public void J16_DeathCostsALifeAndThePlayerWakesInTheBedroomLater()
    {
        Player.transform.position = new Vector3(5, 0.01f, 5);

        EventManager.Instance.SendEvent(EventNames.Player.DIES);
        Engine.Step();

        Assert.Equal(4, Progress.Lives);
        Assert.Equal(new Vector3(0, 0.01f, 0), Player.transform.position);
        Assert.False(Player.IsActive);
        Assert.Equal(30f, GameObject.Find("Hours").transform.localEulerAngles.x, 1);
        Engine.Run(3.5f);
        Assert.True(Player.IsActive);
        Assert.False(SceneManager.GetSceneByName("EndBad").IsValid());
    }

    [Fact]
    public void J16_LastDeathPlaysTheBadEndingAndReturnsToTheMenu()
    {
        Progress.Lives = 2;
        EventManager.Instance.SendEvent(EventNames.Player.DIES);
        Engine.Run(4f);
        Assert.True(SceneManager.GetSceneByName("EndBad").isLoaded);
        Assert.Equal("Bedroom", SceneManager.GetActiveScene().name);

        EventManager.Instance.SendEvent(EventNames.Player.DIES);
        Engine.Step();
        Assert.Equal(0, Progress.Lives);
        Assert.Equal("EndBad", SceneManager.GetActiveScene().name);

        Engine.Run(3f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Null(Game.Player.GetPlayer());
        Assert.False(GeneralProgressManager.Instance.IsCompletedGame(DifficultyType.Normal));
    }
}
