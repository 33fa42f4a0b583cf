/*
 * Tests the five rooms puzzle, in which walls, doors, graffiti and corridors change once the
 * player turns. Helpers build bare objects at a fixed height, cube triggers, and doors with
 * navigation obstacles. Each test wires these into the room components by hand, runs the engine,
 * then turns the player with Face so the swap can take place. MakeFifthRoom builds the fifth room
 * with six corridor doors and six named corridor triggers for the tests that need it. Every room
 * trigger sits at the origin, so the tests rely on the player starting inside it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static GameWorld;

public class FiveRoomsTests : GameTest
{
    public FiveRoomsTests()
    {
        StartNewGame();
    }

    /// <summary>
    /// Places a named object at height 1.3 and the given x and z, optionally inactive.
    /// </summary>
    static GameObject At(string name, float x, float z, bool active = true)
    {
        var go = Obj(name);
        go.transform.position = new Vector3(x, 1.3f, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A cube trigger with the given edge length, 3 units by default.
    /// </summary>
    static BoxCollider Trigger(string name, Vector3 at, float size = 3)
    {
        var box = Box(name, at, Vector3.one * size);
        box.isTrigger = true;
        return box;
    }

    static Door MakeDoor(string name, float x, float z)
    {
        var door = TestScenes.Place<Door>(name, new Vector3(x, 1.3f, z));
        // The obstacle makes the door block navigation.
        door.gameObject.AddComponent<NavMeshObstacle>();
        return door;
    }

    static void Face(float yaw) => Player.transform.eulerAngles = new Vector3(0, yaw, 0);

    [Fact]
    public void J14_RoomChangesWhileThePlayerLooksAway()
    {
        var rooms = At("FiveRooms", 0, 20, false);
        Trigger("FiveRoomsTrigger", new Vector3(0, 1, 0)).gameObject.AddComponent<FiveRoomsOnTrigger>().fiveRooms = rooms;
        var marker = Trigger("Marker", new Vector3(0, 1, 0)).gameObject;
        marker.SetActive(false);
        var first = marker.AddComponent<MarkerFirstRoom>();
        first.graffity = At("Graffity", 4, 0, false);
        first.graffityPlace = At("GraffityPlace", 4, 0);
        first.wallOnExit = At("WallOnExit", 5, 0);
        first.doorOnExit = MakeDoor("DoorOnExit", 5, 1).gameObject;
        var enter = Trigger("RoomOne", new Vector3(0, 1, 0)).gameObject.AddComponent<TriggerOnEnter>();
        enter.doorOnEnter = At("DoorOnEnter", 0, -2);
        enter.enterPlace = At("EnterPlace", 0, -3);
        enter.wallOnEnter = At("WallOnEnter", 0, -2, false);
        enter.marker = marker;
        enter.markerPlace = At("MarkerPlace", 0, -1);
        first.thisRoomTrigger = enter;
        first.nextRoomTrigger = Trigger("RoomTwo", new Vector3(0, 1, 30)).gameObject.AddComponent<TriggerOnEnter>();

        // Entering closes the room behind the player: the entry wall replaces the door, and the
        // marker, graffiti and exit wall appear.
        Engine.Run(0.5f);
        Assert.True(rooms.activeSelf);
        Assert.True(enter.wallOnEnter.activeSelf);
        Assert.False(enter.doorOnEnter.activeSelf);
        Assert.True(marker.activeSelf);
        Assert.True(first.graffity.activeSelf);
        Assert.True(first.wallOnExit.activeSelf);

        // Turning to yaw 90 changes the exit wall into a door, hides the graffiti and marks the
        // FirstRoom hint done.
        Face(90);
        Engine.Run(0.5f);
        Assert.False(first.wallOnExit.activeSelf);
        Assert.True(first.doorOnExitIsVisible);
        Assert.False(first.graffity.activeSelf);
        Assert.True(Game.Hint.Hints["FirstRoom"].isDone);
    }

    static TriggerOnEnterFive MakeFifthRoom()
    {
        var five = Trigger("RoomFive", new Vector3(0, 1, 0)).gameObject.AddComponent<TriggerOnEnterFive>();
        five.doorOnEnter = MakeDoor("FiveDoor", 0, -2).gameObject;
        five.enterPlace = At("FiveEnter", 0, -3);
        five.wallOnEnter = At("FiveWall", 0, -2, false);
        five.graffityPlace = At("FiveGraffityPlace", -4, 0);
        five.graffity1 = At("Graffity1", -4, 0, false);
        five.roomOne = At("RoomOneObjects", 0, 30);
        five.coridorToSecondRoom = At("CoridorToSecondRoom", 100, 0, false);
        // Doors spaced 3 units apart along x at z = 40.
        var doors = Enumerable.Range(1, 6).Select(i => MakeDoor("CoridorDoor" + i, 10 + i * 3, 40)).ToArray();
        (five.coridorDoor1, five.coridorDoor2, five.coridorDoor3, five.coridorDoor4, five.coridorDoor5, five.coridorDoor6) = (doors[0], doors[1], doors[2], doors[3], doors[4], doors[5]);
        // The six triggers, in field order, all start inactive at z = 60.
        var triggers = new[] { "Death", "Defeat", "Rebirth", "Murder", "Attempt", "Salvation" }.Select(n => At(n + "Trigger", 0, 60, false)).ToArray();
        (five.DeathCoridorTrigger, five.DefeatCoridorTrigger, five.RebirthCoridorTrigger, five.MurderCoridorTrigger, five.AttemptCoridorTrigger, five.SalvationCoridorTrigger) =
            (triggers[0], triggers[1], triggers[2], triggers[3], triggers[4], triggers[5]);
        // Only the Rebirth trigger gets a Coridor component, with its own enter place.
        five.RebirthCoridorTrigger.AddComponent<Coridor>().enterPlace = At("RebirthEnter", 0, 60);
        return five;
    }

    [Fact]
    public void J14_FifthRoomShowsItsGraffitiAndUnlocksTheCorridors()
    {
        var five = MakeFifthRoom();
        Engine.Run(0.5f);
        Assert.True(five.wallOnEnter.activeSelf);
        Assert.False(five.roomOne.activeSelf);
        Assert.True(five.coridorToSecondRoom.activeSelf);

        // Locked by hand so the later check shows that the room unlocks it.
        five.coridorDoor1.Locked = true;
        // Once both the screwdriver and the slide plate are held, the first graffiti appears.
        Take("Screwdriver");
        Take("SlidePlate");
        Engine.Run(0.5f);
        Assert.True(five.graffity1.activeSelf);

        // Yaw 270 then unlocks the first corridor door and activates the Salvation trigger.
        Face(270);
        Engine.Run(0.5f);
        Assert.False(five.coridorDoor1.Locked);
        Assert.True(five.SalvationCoridorTrigger.activeSelf);
    }

    [Fact]
    public void J14_CorridorsMoveThePlayerWhileItLooksAway()
    {
        var five = MakeFifthRoom();
        // Sets the current graffiti directly, skipping the item steps of the previous test.
        five.currentGraffity = five.graffity1;
        var coridor = Trigger("DeathCoridor", new Vector3(0, 1, 0)).gameObject.AddComponent<Coridor>();
        coridor.doorCoridorThis = At("DeathDoor", 0, -5);
        coridor.enterPlace = At("DeathEnter", 0, -6);
        coridor.thisCoridor = At("DeathCoridorOrigin", 0, 0);
        coridor.nextCoridor = At("DefeatCoridorOrigin", 50, 0);
        coridor.triggerOnEnterFive = five;
        coridor.currentCoridorName = "Death";
        coridor.nextCoridorName = "Defeat";

        Engine.Run(0.2f);
        // Standing in the Death corridor sends the player to the Defeat corridor origin at x = 50,
        // checked to one decimal. The fifth room now names Defeat as current.
        Assert.Equal(50f, Player.transform.position.x, 1);
        Assert.Equal("Defeat", five.currentCoridor);

        var fake = Trigger("FakeCoridor", new Vector3(50, 1, 0)).gameObject.AddComponent<CoridorFake>();
        fake.doorCoridorThis = At("FakeDoor", 50, -5);
        fake.enterPlace = At("FakeEnter", 50, -6);
        fake.thisCoridor = At("FakeOrigin", 50, 0);
        fake.coridorToSecondRoom = five.coridorToSecondRoom;
        fake.triggerOnEnterFive = five;
        // With both axes inverted, the player's offset from FakeOrigin is negated on arrival. For
        // example, a player at x = 50.5 is 0.5 past x = 50, so it lands at 100 - 0.5 = 99.5, next
        // to the corridor at x = 100.
        fake.invertX = -1;
        fake.invertZ = -1;
        // Shifts the player half a unit so the mirrored offset shows in the result.
        Player.transform.position += new Vector3(0.5f, 0, 0);
        Engine.Run(0.2f);

        Assert.Equal(99.5f, Player.transform.position.x, 1);
        Assert.Equal("Death", five.currentCoridor);
        // Leaving the fake corridor resets the current corridor to Death and shows the fifth
        // room's entry door.
        Assert.True(five.doorOnEnter.activeSelf);
    }

    [Fact]
    public void J14_LastDoorOpensOnlyWithTheScrewdriverAndTheHoleSeesThePlayer()
    {
        // This door is placed before the screwdriver is taken and ends with its collider off. The
        // door placed after the screwdriver keeps both collider and renderer on.
        var closed = TestScenes.Place<CompletedFiveRooms>("LastDoor", new Vector3(3, 1.3f, 2));
        closed.gameObject.AddComponent<MeshRenderer>();
        Engine.Step();
        Take("Screwdriver");
        var open = TestScenes.Place<CompletedFiveRooms>("LastDoorAfter", new Vector3(6, 1.3f, 2));
        open.gameObject.AddComponent<MeshRenderer>();
        // The hole trigger sits at the origin. The player starts inside it and has left once moved
        // to x = 20.
        var hole = Trigger("Hole", new Vector3(0, 1, 0)).gameObject.AddComponent<HoleToExitBack>();
        Engine.Run(0.2f);

        Assert.False(closed.GetComponent<BoxCollider>().enabled);
        Assert.True(open.GetComponent<BoxCollider>().enabled && open.GetComponent<MeshRenderer>().enabled);
        Assert.True(hole.playerInTheHole);
        Player.transform.position = new Vector3(20, 0.01f, 0);
        Engine.Run(0.2f);
        Assert.False(hole.playerInTheHole);
    }
}
