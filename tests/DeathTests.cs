/*
 * Tests of what a player death does: a lost life, the wake-up back in the bedroom, the park's
 * light and fog switching off, and the bad ending once the lives run out. The constructor
 * registers the test and ending scenes, starts a new game and marks the clown as seen before each
 * test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DeathTests : GameTest
{
    public DeathTests()
    {
        TestScenes.Register();
        TestScenes.RegisterEndings();
        StartNewGame();
        Progress.SawClownInBedroom = true;
    }

    [Fact]
    public void J16_DeathCostsALifeAndThePlayerWakesInTheBedroomLater()
    {
        Player.transform.position = new Vector3(5, 0.01f, 5);

        EventManager.Instance.SendEvent(EventNames.Player.DIES);
        Engine.Step();

        // One death leaves 4 lives and moves the player to (0, 0.01, 0) straight away, frozen,
        // with the Hours hand at 30 degrees. Control returns within 3.5 s, and no bad ending
        // loads.
        Assert.Equal(4, Progress.Lives);
        Assert.Equal(new Vector3(0, 0.01f, 0), Player.transform.position);
        Assert.False(Player.IsActive);
        Assert.Equal(30f, GameObject.Find("Hours").transform.localEulerAngles.x, 1);
        Engine.Run(3.5f);
        Assert.True(Player.IsActive);
        Assert.False(SceneManager.GetSceneByName("EndBad").IsValid());
    }

    [Fact]
    public void J16_DeathInTheParkTurnsItsLightAndFogOffUntilTheParkIsEnteredAgain()
    {
        LevelChangeTests.WalkIntoPark();
        var light = GameObject.Find("RealtimeLight");
        Assert.True(RenderSettings.fog);

        EventManager.Instance.SendEvent(EventNames.Player.DIES);
        // The light and fog go off as the event is handled, with no frame run.
        Assert.False(light.activeSelf || RenderSettings.fog);
        Engine.Run(4f);
        Assert.Equal(LevelInfo.Bedroom, Game.Level.CurrentLevel.Level);
        Assert.False(RenderSettings.fog);

        // Going back through the bedroom door into the park turns the light and fog on again.
        Operate(GameObject.Find("BedroomDoor").transform);
        Engine.Run(5f);
        Assert.True(GameObject.Find("RealtimeLight").activeSelf && RenderSettings.fog);
        Assert.Equal(LevelInfo.Park, Game.Level.CurrentLevel.Level);
    }

    [Fact]
    public void J16_LastDeathPlaysTheBadEndingAndReturnsToTheMenu()
    {
        // With 2 lives, the first death loads EndBad while Bedroom stays the active scene. The
        // second death makes EndBad active with 0 lives; 3 s later the game is back in the menu
        // without a player, and Normal is not recorded as completed.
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
