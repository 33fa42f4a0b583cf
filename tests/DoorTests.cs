/*
 * Tests of doors: the player opening and closing one, a locked door's message, the enemy opening a
 * door through a trigger and closing it behind, and the last-room door's cutscene. The constructor
 * places a door with a NavMeshObstacle at (3, 1.3, 2) and runs one frame, so its scripts have
 * started before each test.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static TestScenes;

public class DoorTests : GameTest
{
    readonly Door door;

    public DoorTests()
    {
        StartNewGame();
        door = Place<Door>("Door", new Vector3(3, 1.3f, 2));
        door.gameObject.AddComponent<NavMeshObstacle>();
        Engine.Step();
    }

    /// <summary>
    /// Maps eulerAngles.y from the 0 to 360 range into -180 to 180, so 270 reads -90 and 359.9
    /// reads -0.1, and a closed door compares to 0.
    /// </summary>
    static float Yaw(Transform t) => t.eulerAngles.y > 180 ? t.eulerAngles.y - 360 : t.eulerAngles.y;

    [Fact]
    public void J12_DoorOpensAndClosesForThePlayer()
    {
        Operate(door.transform);
        Engine.Run(1f);
        Assert.True(door.IsOpen);
        // The door may swing either way, so only the size of the 90-degree turn is checked;
        // carving is on only while the door is open.
        Assert.Equal(90f, Mathf.Abs(Yaw(door.transform)), 1);
        Assert.True(door.GetComponent<NavMeshObstacle>().carving);

        Press("Interact");
        Engine.Run(1f);
        Assert.False(door.IsOpen);
        Assert.Equal(0f, Yaw(door.transform), 1);
        Assert.False(door.GetComponent<NavMeshObstacle>().carving);
    }

    [Fact]
    public void J12_LockedDoorSaysSo()
    {
        door.Locked = true;
        Operate(door.transform);
        Engine.Run(1f);

        Assert.False(door.IsOpen);
        Assert.Equal("The door is locked", Message);
    }

    [Fact]
    public void J12_EnemyOpensDoorThroughTriggerAndClosesItBehind()
    {
        var trigger = GameWorld.Box("DoorTrigger", new Vector3(3, 1, 2), new Vector3(2, 2, 3));
        trigger.isTrigger = true;
        trigger.gameObject.AddComponent<TriggerDoor>().door = door;
        var from = GameWorld.Obj("From").transform;
        from.position = new Vector3(3, 0, -4);
        // The clown starts at (3, 0, -4) and walks at speed 2 to z 1: 5 units take 2.5 s, inside
        // the 3 s run, and pass through the trigger.
        var clown = Game.Enemy.CreateForCutscene(from, LocationType.Building);
        clown.SetDestination(new Vector3(3, 0, 1));
        clown.SetSpeed(2);

        Engine.Run(3f);
        Assert.True(door.IsOpen);

        // Walking back to z -6 is 7 units, or 3.5 s, so the clown is out of the trigger within the
        // 5 s run and the door has closed.
        clown.SetDestination(new Vector3(3, 0, -6));
        Engine.Run(5f);
        Assert.False(door.IsOpen);
    }

    [Fact]
    public void J12_LastRoomCutscenePlaysAndHandsControlBack()
    {
        var firemen = GameWorld.Obj("Firemen");
        firemen.tag = "LastRoom";
        GameWorld.Obj("Joe", firemen.transform).SetActive(false);
        GameWorld.Obj("John", firemen.transform);
        var last = Place<CutsceneDoorLastRoom>("LastRoomDoor", new Vector3(3, 1.3f, 5));
        last.timeline = GameWorld.Director("LastRoomTimeline", 3).gameObject;
        last.cutCamera = GameWorld.Camera("LastRoomCamera", null, true);
        last.cutCamera.transform.position = new Vector3(5, 1.3f, 5);
        last.lastScene = GameWorld.Obj("LastScene");
        last.Locked = true;
        Operate(last.transform);
        // While locked, operating the door only shows the message and the player keeps control.
        Assert.Equal("The door is locked", Message);
        Assert.True(Player.IsActive);
        last.Unlock();
        Operate(last.transform);
        Engine.Run(1.6f);
        // 1.6 s after unlocking, the cutscene has taken control, shown Joe (the first child),
        // hidden John and set the cut camera to a solid colour.
        Assert.False(Player.IsActive);
        Assert.True(firemen.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(firemen.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(CameraClearFlags.SolidColor, last.cutCamera.clearFlags);

        // By 3.6 s the 3 s timeline is over: control is back, John is shown, LastScene is
        // destroyed and the player stands at the camera's x of 5.
        Engine.Run(2f);
        Assert.True(Player.IsActive);
        Assert.True(firemen.transform.GetChild(1).gameObject.activeSelf);
        Assert.Null(GameObject.Find("LastScene"));
        Assert.Equal(5f, Player.transform.position.x, 2);
    }
}
