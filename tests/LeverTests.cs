/*
 * These tests exercise levers and the devices they drive in a freshly started game: a single
 * lever's on/off events and rotation, a three-lever ferris wheel panel that only reacts to the
 * right order, a boat panel whose broken-fence result is restored when it is rebuilt, and
 * cage-door arms that trap and kill the enemy. Each test builds its objects through the shared
 * static helpers. It then advances simulated time with Engine.Step or Engine.Run so that start-up
 * code, animations and timed cutscenes run, and finally checks object state and Progress flags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static TestScenes;

public class LeverTests : GameTest
{
    /// <summary>
    /// The constructor runs before every test, so each test starts from a new game with
    /// AddPatrolPoints called for (-10, 0, 20) and 5.
    /// </summary>
    public LeverTests()
    {
        StartNewGame();
        AddPatrolPoints(new Vector3(-10, 0, 20), 5);
    }

    static Lever MakeLever(string name, float x, LeverId id)
    {
        // Every lever shares height 1.3 and depth 2 and differs only in x, so several levers stand
        // side by side (x 0, 3 and 6 in the wheel test).
        var lever = Place<Lever>(name, new Vector3(x, 1.3f, 2));
        lever.leverType = id;
        return lever;
    }

    static void Pull(Component target)
    {
        Operate(target.transform);
        // Half a second of simulated time lets the lever's rotation and any action it starts play
        // out before the caller asserts.
        Engine.Run(0.5f);
    }

    static Material Lamp(string name) => GameWorld.Add<MeshRenderer>(name).material;

    [Fact]
    public void J13_LeverTurnsOnAndOff()
    {
        var lever = MakeLever("Lever", 3, LeverId.FerrisWheelFirst);
        var events = new List<string>();
        lever.TurnedOn += (_, e) => events.Add("on " + e.LeverType);
        lever.TurnedOff += (_, e) => events.Add("off " + e.LeverType);

        Pull(lever);
        // One pull rotates the lever to 315 degrees about x, which is -45 degrees because
        // eulerAngles reports angles in the 0 to 360 range.
        Assert.Equal(315f, lever.transform.eulerAngles.x, 1);
        // The expected event list below holds exactly one "on" and one "off". So the second pull
        // and the explicit TurnOff together raise only one turning-off event, and the lever ends
        // back at 0 degrees.
        Pull(lever);
        lever.TurnOff();
        Engine.Run(0.5f);

        Assert.Equal(new[] { "on FerrisWheelFirst", "off FerrisWheelFirst" }, events);
        Assert.Equal(0f, lever.transform.eulerAngles.x, 1);
        // Control must not stay locked once the lever has finished moving.
        Assert.False(Player.IsLockControl);
    }

    [Fact]
    public void J13_FerrisWheelOpensOnlyInTheRightOrder()
    {
        // The array and the x positions run Third, First, Second, so pulling in array order is
        // deliberately the wrong sequence.
        var levers = new[] { MakeLever("Third", 0, LeverId.FerrisWheelThird), MakeLever("First", 3, LeverId.FerrisWheelFirst), MakeLever("Second", 6, LeverId.FerrisWheelSecond) };
        var panel = GameWorld.Add<FerrisWheelPanel>("WheelPanel");
        panel.levers = levers;
        panel.signalButton = GameWorld.Add<MeshRenderer>("WheelLamp").gameObject;
        panel.director = GameWorld.Director("WheelCutscene", 3);
        panel.skip = GameWorld.Button("SkipWheel", null);
        // One step lets the panel start up with its levers, lamp, director and skip button already
        // assigned.
        Engine.Step();

        foreach (var lever in levers) Pull(lever);
        // After a wrong sequence every lever is back at 0 degrees and the lamp has not turned
        // green.
        Assert.All(levers, l => Assert.Equal(0f, l.transform.eulerAngles.x, 1));
        Assert.NotEqual(Color.green, panel.signalButton.GetComponent<Renderer>().material.color);

        // Ordering by leverType gives First, Second, Third only because of the order in which
        // those LeverId values are declared.
        foreach (var lever in levers.OrderBy(l => l.leverType)) Pull(lever);
        Assert.Equal(Color.green, panel.signalButton.GetComponent<Renderer>().material.color);
        // Once the wheel opens, the lever colliders are disabled, so the levers can no longer be
        // operated.
        Assert.All(levers, l => Assert.False(l.GetComponent<BoxCollider>().enabled));
        // One second into the cutscene the player is inactive. The player is active again 4.5
        // seconds after the final pull.
        Engine.Run(1f);
        Assert.False(Player.IsActive);
        Engine.Run(3.5f);
        Assert.True(Player.IsActive);
        Assert.True(Game.Hint.Hints["UseLeversWheel"].isDone);
    }

    /// <summary>
    /// The fallen door and the after-fall chain renderer start hidden, so the broken state can be
    /// seen as them being switched on.
    /// </summary>
    static BoatPanel MakeBoat()
    {
        var boat = GameWorld.Add<BoatPanel>("BoatPanel");
        boat.lockChain = GameWorld.Obj("LockChain");
        boat.ferrisWheelDoor = GameWorld.Obj("WheelDoor");
        boat.ferrisWheelDoorFallen = GameWorld.Obj("WheelDoorFallen");
        boat.ferrisWheelDoorFallen.SetActive(false);
        boat.chainFull = GameWorld.Obj("ChainFull");
        boat.chainAfterFallen = GameWorld.Add<MeshRenderer>("ChainAfterFallen");
        boat.chainAfterFallen.enabled = false;
        boat.lever = MakeLever("BoatLever", 3, LeverId.FerrisWheelFirst);
        boat.signalButton = GameWorld.Add<MeshRenderer>("BoatLamp").gameObject;
        boat.directorBoat = GameWorld.Director("Boat", 2);
        boat.directorBoatBreakFence = GameWorld.Director("BoatBreaksFence", 2);
        return boat;
    }

    [Fact]
    public void J13_BoatLeverBreaksTheFenceOnceAndItStaysBrokenAfterLoad()
    {
        var boat = MakeBoat();
        // One step runs the panel's start-up before the lever is pulled.
        Engine.Step();
        Pull(boat.lever);
        Assert.False(Player.IsActive);
        Engine.Run(2.5f);
        Assert.True(Player.IsActive);
        // The fence result is kept in Progress, which is what the rebuilt panel below reads back.
        Assert.True(Progress.BrokeFence);
        Assert.True(boat.chainAfterFallen.enabled);
        Assert.False(boat.lever.GetComponent<BoxCollider>().enabled);

        // The first panel and its lever are destroyed and a step is taken so they are really gone.
        // The second panel must therefore restore the broken state from Progress alone.
        Object.Destroy(boat.gameObject);
        Object.Destroy(boat.lever.gameObject);
        Engine.Step();
        var again = MakeBoat();
        Engine.Step();
        // The restored panel hides the intact door and the full chain and shows the fallen door,
        // without any lever pull.
        Assert.False(again.ferrisWheelDoor.activeSelf);
        Assert.True(again.ferrisWheelDoorFallen.activeSelf);
        Assert.False(again.chainFull.activeSelf);
    }

    /// <summary>
    /// The box stays inactive while the component is added and configured. Unity defers Awake on
    /// inactive objects, so the arm's start-up already sees its target, distance, doors and
    /// director when the box is reactivated.
    /// </summary>
    static ArenaLeverArm MakeArm(string name, float x, ArenaLeverArm door1 = null, ArenaLeverArm door2 = null, UnityEngine.Playables.PlayableDirector director = null)
    {
        var box = GameWorld.Box(name, new Vector3(x, 1.3f, 2), new Vector3(1, 1, 0.2f)).gameObject;
        box.SetActive(false);
        var arm = box.AddComponent<ArenaLeverArm>();
        arm.target = GameWorld.Add<NavMeshObstacle>(name + "Cage").transform;
        arm.distance = 2;
        (arm.doorCage1, arm.doorCage2) = (door1, door2);
        arm.director = director;
        box.SetActive(true);
        return arm;
    }

    [Fact]
    public void J13_TwoCageDoorsTrapTheClownAndKillingItCostsNoLife()
    {
        // The cage is a 4 by 2 by 4 trigger volume at z 15 carrying EnemyCanDead, which is linked
        // to both door arms.
        var cage = GameWorld.Box("Cage", new Vector3(0, 1, 15), new Vector3(4, 2, 4));
        cage.isTrigger = true;
        var canDead = cage.gameObject.AddComponent<EnemyCanDead>();
        var door1 = MakeArm("CageDoor1", -3, null, null);
        var door2 = MakeArm("CageDoor2", 0, null, null);
        var main = MakeArm("MainLever", 3, door1, door2, GameWorld.Director("KillClown", 3));
        main.clownInCage = GameWorld.Obj("ClownInCage");
        main.clownInCage.SetActive(false);
        (canDead.door1, canDead.door2) = (door1, door2);
        var point = GameWorld.Obj("InCage").transform;
        point.position = new Vector3(0, 0, 15);
        // The enemy is created inside the cage at (0, 0, 15), and after 0.2 seconds the cage has
        // marked it as killable.
        Game.Enemy.CreateForCutscene(point, LocationType.Tent);
        Engine.Run(0.2f);
        Assert.True(Game.Enemy.GetEnemy().canDead);

        // With both doors still open, pulling the main lever does not turn it on.
        Pull(main);
        Assert.False(main.TurnedOn);
        Pull(door1);
        Pull(door2);
        Engine.Run(1.5f);
        // After both doors are pulled and 1.5 seconds pass, the door's cage obstacle carves the
        // nav mesh, which blocks the enemy's paths.
        Assert.True(door1.target.GetComponent<NavMeshObstacle>().carving);
        Pull(main);
        // With the cage closed, the main lever removes the enemy and shows the caged-clown object
        // for the kill cutscene.
        Assert.Null(Game.Enemy.GetEnemy());
        Assert.True(main.clownInCage.activeSelf);

        Engine.Run(3f);
        Assert.True(Progress.KilledClown);
        // Lives remain at 5, so the kill does not cost a life, and the caged-clown object is
        // hidden again after 3 seconds.
        Assert.Equal(5, Progress.Lives);
        Assert.False(main.clownInCage.activeSelf);
    }
}
