/*
 * These tests simulate input on a newly started, active player. They cover walking and running
 * speeds from keyboard axes and a touch joystick, mouse and joystick turning with clamped pitch,
 * sitting and the check for room to stand, hiding in a shelter and the one-time clown cutscene in
 * the bedroom, and the flashlight that depends on an inventory item. Movement is measured as
 * distance travelled over a fixed span of simulated time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlayerTests : GameTest
{
    public PlayerTests()
    {
        StartNewGame();
        Assert.True(Player.IsActive);
    }

    /// <summary>
    /// Walk holds an axis and the Run axis for the given time and then zeroes both, so the next
    /// call starts from standing. It returns the straight-line distance moved.
    /// </summary>
    float Walk(string axis, float value, float seconds, bool run = false)
    {
        var start = Player.transform.position;
        Input.SetAxis("Run", run ? 1 : 0);
        Input.SetAxis(axis, value);
        Engine.Run(seconds);
        Input.SetAxis(axis, 0);
        Input.SetAxis("Run", 0);
        return Vector3.Distance(start, Player.transform.position);
    }

    [Fact]
    public void J5_KeyboardWalksAtForwardBackSideAndRunSpeeds()
    {
        // Over 0.5 seconds, forward covers 1.0 to 1.2 (2.0 to 2.4 per second) and backward covers
        // 0.8 to 0.95. Sideways covers 1.2 to 1.35 in one second. Running backward covers 1.7 to
        // 1.8 in 0.5 seconds (3.4 to 3.6 per second).
        Assert.InRange(Walk("Vertical", 1, 0.5f), 1.0f, 1.2f);
        Assert.InRange(Walk("Vertical", -1, 0.5f), 0.8f, 0.95f);
        Assert.InRange(Walk("Horizontal", 1, 1f), 1.2f, 1.35f);
        Assert.InRange(Walk("Vertical", -1, 0.5f, run: true), 1.7f, 1.8f);
        // After running, the animator plays at a speed other than 1.
        Assert.NotEqual(1f, Player.GetComponent<Animator>().speed);
    }

    [Fact]
    public void J5_SittingPlayerWalksSlowerAndLockedControlStopsIt()
    {
        Press("Sit");
        // Sitting, forward movement covers 0.45 to 0.55 in 0.5 seconds, roughly half the standing
        // range.
        Assert.InRange(Walk("Vertical", 1, 0.5f), 0.45f, 0.55f);

        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, true);
        // While control is locked, the axis input moves the player not at all; unlocking restores
        // movement.
        Assert.Equal(0f, Walk("Vertical", 1, 0.5f));

        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, false);
        Assert.True(Walk("Vertical", 1, 0.5f) > 0.4f);
    }

    [Fact]
    public void J5_JoystickDragWalks()
    {
        var stick = GameWorld.Add<JoystickWalk>("WalkStick");
        stick.gameObject.AddComponent<WalkJoystick>().joystickWalk = stick;
        // The drag begins at the origin and moves 100 pixels up, which the stick treats as forward
        // input.
        var drag = new PointerEventData(null) { position = Vector2.zero };
        stick.OnBeginDrag(drag);
        drag.position = new Vector2(0, 100);
        stick.OnDrag(drag);
        var start = Player.transform.position;

        Engine.Run(0.5f);

        // In 0.5 seconds the player moves 2.0 to 2.3 along z, 4.0 to 4.6 units per second.
        Assert.InRange(Player.transform.position.z - start.z, 2.0f, 2.3f);
        stick.OnEndDrag(drag);
        // Ending the drag sets the stick's vertical value back to 0.
        Assert.Equal(0f, stick.Vertical);
    }

    [Fact]
    public void J5_MouseAndJoystickTurnWithPitchClamped()
    {
        var camera = Player.GetComponentInChildren<Camera>().transform;
        // One step with Mouse X at 10 turns the player 20 degrees, so each input unit gives 2
        // degrees here. Zeroing the axis afterwards stops further turning.
        Input.SetAxis("Mouse X", 10);
        Engine.Step();
        Input.SetAxis("Mouse X", 0);
        Engine.Step();
        Assert.Equal(20f, Player.transform.eulerAngles.y, 2);

        // Mouse Y 20 pitches the camera to 320 (-40 degrees). Another 30 would reach -100, but
        // pitch is clamped at 285 (-75 degrees).
        Input.SetAxis("Mouse Y", 20);
        Engine.Step();
        Assert.Equal(320f, camera.eulerAngles.x, 1);
        Input.SetAxis("Mouse Y", 30);
        Engine.Step();
        Assert.Equal(285f, camera.eulerAngles.x, 1);

        var look = GameWorld.Add<JoystickLook>("LookStick");
        look.gameObject.AddComponent<LookJoystick>().joystickLook = look;
        // A horizontal drag delta of 5 on the look stick adds 10 degrees of yaw, from 20 to 30.
        look.OnDrag(new PointerEventData(null) { dragging = true, delta = new Vector2(5, 0) });
        Engine.Step();
        Assert.Equal(30f, Player.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void J6_SitsAndCannotStandUnderSomething()
    {
        Press("Sit");
        Engine.Run(0.5f);
        Assert.True(Player.IsSitting);
        // Sitting lowers the controller height to 0.7; standing restores 1.45.
        Assert.Equal(0.7f, Player.GetComponent<CharacterController>().height);

        var camera = Player.GetComponentInChildren<Camera>().transform.position;
        // A shelf 0.6 above the camera blocks standing, so Sit keeps the player seated and shows
        // the no-room message.
        var shelf = GameWorld.Box("Shelf", camera + new Vector3(0, 0.6f, 0), new Vector3(1, 0.2f, 1));
        Press("Sit");
        Assert.True(Player.IsSitting);
        Assert.Equal("There is no room to stand up here", Message);

        Object.Destroy(shelf.gameObject);
        // With the shelf gone and 3 seconds passed, Sit stands the player up again.
        Engine.Run(3f);
        Press("Sit");
        Engine.Run(0.5f);
        Assert.False(Player.IsSitting);
        Assert.Equal(1.45f, Player.GetComponent<CharacterController>().height);
    }

    [Fact]
    public void J7_HidesInShelterInReachAndLeavesIt()
    {
        // Away from any shelter, Hide does nothing.
        Press("Hide");
        Assert.False(Player.IsHidding);

        var bed = GameObject.Find("Bed");
        // Standing 1 unit before the bed and taking a step puts it in reach, so Hide switches to
        // the bed's camera and HUD and deactivates the player.
        TestScenes.StandBefore(bed.transform.position, 1f);
        Engine.Step();
        Press("Hide");

        Assert.True(Player.IsHidding);
        Assert.False(Player.IsActive);
        Assert.True(bed.GetComponent<Shelter>().IsActiveCamera());
        Assert.NotNull(GameObject.Find("BedHud"));
        Assert.Equal("BedCamera", Camera.main.name);

        Engine.Run(1f);
        // After a second inside, Hide leaves the shelter and gives the player control back.
        Press("Hide");
        Assert.False(Player.IsHidding);
        Assert.True(Player.IsActive);
        Assert.False(bed.GetComponent<Shelter>().IsActiveCamera());
    }

    [Fact]
    public void J7_FirstHideInBedroomBringsTheClownCutsceneOnce()
    {
        TestScenes.StandBefore(GameObject.Find("Bed").transform.position, 1f);
        Engine.Step();
        Press("Hide");
        // The first hide starts the clown cutscene: after 3 seconds the enemy exists nearer than z
        // 8.5, and 4 seconds later it has gone with the bedroom flag and the HideBed hint set.
        Engine.Run(3f);
        var clown = Game.Enemy.GetEnemy();
        Assert.NotNull(clown);
        Assert.True(clown.transform.position.z < 8.5f);

        Engine.Run(4f);
        Assert.Null(Game.Enemy.GetEnemy());
        Assert.True(Progress.SawClownInBedroom);
        Assert.True(Game.Hint.Hints["HideBed"].isDone);

        // After leaving and hiding again, the player hides but no enemy appears, so the cutscene
        // runs only once.
        Press("Hide");
        TestScenes.StandBefore(GameObject.Find("Bed").transform.position, 1f);
        Engine.Step();
        Press("Hide");
        Assert.True(Player.IsHidding);
        Assert.Null(Game.Enemy.GetEnemy());
    }

    [Fact]
    public void J8_FlashlightLightsOnlyWithTheFlashlightItem()
    {
        var light = Player.GetComponentInChildren<Light>(true);
        // Without the flashlight item, pressing Flashlight leaves the light off. With the item in
        // the inventory, the key toggles the light on and off.
        Press("Flashlight");
        Assert.False(light.enabled);

        Game.Inventory.Items.Add(new InventoryCell(GameWorld.Item("Flashlight")));
        Press("Flashlight");
        Assert.True(light.enabled);
        Assert.True(Player.FlashlightOn);

        Press("Flashlight");
        Assert.False(light.enabled);
    }
}
