/*
 * Tests moving between levels. It covers the locked bedroom door and the cutscene that takes the
 * player from the bedroom to the park. It also covers level doors that load a scene at its start
 * point, and hiding outside the bedroom. The constructor registers the test scenes before starting
 * a game. WalkIntoPark unlocks the bedroom door with its key, goes through and waits out the
 * cutscene, giving the other tests a start in the park.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelChangeTests : GameTest
{
    public LevelChangeTests()
    {
        TestScenes.Register();
        StartNewGame();
    }

    public static void WalkIntoPark()
    {
        Take("KeyChildRoom");
        TestScenes.StandBefore(GameObject.Find("BedroomDoor").transform.position);
        TestScenes.DropOnScreenCenter("KeyChildRoom");
        // Once the key has unlocked the door, Interact opens it and the 5 s wait covers the
        // cutscene.
        Press("Interact");
        Engine.Run(5f);
    }

    [Fact]
    public void J4_CutsceneDoorTakesBedroomToPark()
    {
        TestScenes.StandBefore(GameObject.Find("BedroomDoor").transform.position);
        Press("Interact");
        Assert.Equal("The door is locked", Message);
        Assert.Equal(LevelInfo.Bedroom, Game.Level.CurrentLevel.Level);

        WalkIntoPark();

        Assert.Equal(LevelInfo.Park, Game.Level.CurrentLevel.Level);
        Assert.Equal(LevelInfo.Park, Game.Level.PlayerLevel.level);
        Assert.Equal("Park", SceneManager.GetActiveScene().name);
        Assert.True(Player.IsActive);
        // The bedroom objects are gone and training is marked off.
        Assert.Null(GameObject.Find("Room"));
        Assert.True(Progress.TrainingOff);
    }

    [Fact]
    public void J4_InteractAtUnlockedDoorLoadsItsLevelAtItsPoint()
    {
        WalkIntoPark();
        Operate(GameObject.Find("LevelDoor").transform);
        Engine.Run(GameSettings.Instance.TimeShowLoading + 1f);

        Assert.Equal(LevelInfo.Building, Game.Level.CurrentLevel.Level);
        Assert.Equal("Building", SceneManager.GetActiveScene().name);
        // The park scene is no longer valid, so the old level was unloaded. The player stands
        // within 0.1 of the Building start point.
        Assert.False(SceneManager.GetSceneByName("Park").IsValid());
        var start = GameObject.Find("Start" + PlayerStartPoint.Building).transform.position;
        Assert.True(Vector3.Distance(start, Player.transform.position) < 0.1f);
        Assert.True(Player.IsActive);
    }

    [Fact]
    public void J4_LockedDoorOffersNoLevelChange()
    {
        WalkIntoPark();
        // The door is locked after arrival, so the same interaction leaves the level unchanged.
        GameObject.Find("LevelDoor").GetComponent<ChangeLevelDoor>().Locked = true;
        Operate(GameObject.Find("LevelDoor").transform);
        Engine.Run(GameSettings.Instance.TimeShowLoading + 1f);

        Assert.Equal(LevelInfo.Park, Game.Level.CurrentLevel.Level);
    }

    [Fact]
    public void J7_HidingOutsideTheBedroomLeavesTheParkClownHunting()
    {
        WalkIntoPark();
        Game.Enemy.Create(EnemyKind.Park, LocationType.Park);
        var clown = Game.Enemy.GetEnemy();
        var wardrobe = GameWorld.Shelter("Wardrobe", new Vector3(10, 1, 10), new Vector3(1, 1, 0.2f));
        TestScenes.StandBefore(wardrobe.transform.position);
        Engine.Step();
        Press("Hide");
        // After 7 s in the wardrobe the same park clown is still alert, and the bedroom sighting
        // flag stays unset.
        Engine.Run(7f);

        Assert.True(Player.IsHidding);
        Assert.Same(clown, Game.Enemy.GetEnemy());
        Assert.IsType<AlertState>(clown.StateMachine.CurrentState);
        Assert.False(Progress.SawClownInBedroom);
    }
}
