/*
 * Tests for the skippable cutscenes: waking up, the clown in the bedroom, the clown's first
 * appearance in the park, and the medicine room. Each checks when the player loses and regains
 * control and which flags or enemy state the cutscene leaves behind. Scene holders stay inactive
 * while their fields are wired, then are activated, so the scripts start with their references
 * already set.
 */
using UnityEngine;
using Xunit;
using static GameWorld;

public class CutsceneTests : GameTest
{
    [Fact]
    public void J25_WakeUpSkipHandsControlBackAtOnce()
    {
        Click("NewGame");
        Click("Normal");
        // Waits one second past the loading screen, so the wake-up cutscene has taken control.
        Engine.Run(GameSettings.Instance.TimeShowLoading + 1f);
        Assert.False(Game.Player.GetPlayer().IsActive);

        // The skip hands control back at once and removes its button; control is still with the
        // player 3 s later.
        Click("SkipWakeUp");
        Assert.True(Player.IsActive);
        Assert.Null(GameObject.Find("SkipWakeUp"));
        Engine.Run(3f);
        Assert.True(Player.IsActive);
    }

    [Fact]
    public void J25_ClownInBedroomSkipEndsTheCutscene()
    {
        StartNewGame();
        // Standing before the bed, running one frame and pressing Hide starts the bedroom
        // cutscene; 1.5 s later it is under way.
        TestScenes.StandBefore(GameObject.Find("Bed").transform.position);
        Engine.Step();
        Press("Hide");
        Engine.Run(1.5f);

        Click("SkipClown");
        Engine.Step();
        Assert.Null(Game.Enemy.GetEnemy());
        Assert.True(Progress.SawClownInBedroom);
    }

    /// <summary>
    /// The clown walks from z 15 toward z 10 under a 3 s director, and the holder is activated only
    /// after every field is set.
    /// </summary>
    FirstAppearance MakeFirstAppearance()
    {
        TestScenes.AddPatrolPoints(new Vector3(-10, 0, 20), 5);
        var holder = Obj("Park");
        holder.SetActive(false);
        var scene = Add<FirstAppearance>("FirstAppearance", holder.transform);
        scene.startPoint = Obj("ClownFrom", holder.transform).transform;
        scene.startPoint.position = new Vector3(0, 0, 15);
        scene.endPoint = Obj("ClownTo", holder.transform).transform;
        scene.endPoint.position = new Vector3(0, 0, 10);
        scene.director = Director("FirstAppearanceCutscene", 3, holder.transform);
        scene.skip = Button("SkipFirstAppearance", holder.transform);
        holder.SetActive(true);
        return scene;
    }

    [Fact]
    public void J25_FirstAppearancePlaysAndLeavesTheClownHunting()
    {
        StartNewGame();
        Progress.SawClownInBedroom = true;
        MakeFirstAppearance();
        // Taking the ticket starts the scene: after 1 s the clown has moved below z 15 and the
        // player is frozen. After 3.5 s, past the director's 3 s, control is back, the boards flag
        // is set and the clown is in AlertState.
        Take("Ticket");
        Engine.Run(1f);
        Assert.False(Player.IsActive);
        Assert.True(Game.Enemy.GetEnemy().Position.z < 15f);

        Engine.Run(2.5f);
        Assert.True(Player.IsActive);
        Assert.True(Progress.PickedUpBoards);
        Assert.IsType<AlertState>(Game.Enemy.GetEnemy().StateMachine.CurrentState);
    }

    [Fact]
    public void J25_FirstAppearanceSkip()
    {
        StartNewGame();
        MakeFirstAppearance();
        // Skipping right after taking the boards returns control at once, but the boards flag is
        // set only after the next frame.
        Take("Boards");
        Click("SkipFirstAppearance");
        Assert.True(Player.IsActive);
        Engine.Step();
        Assert.True(Progress.PickedUpBoards);
    }

    [Fact]
    public void J25_MedicineRoomPlaysWhenThePillsAreTaken()
    {
        StartNewGame();
        TestScenes.AddPatrolPoints(new Vector3(-10, 0, 20), 5);
        var holder = Obj("Kitchen");
        holder.SetActive(false);
        var room = Add<MedicineRoom>("MedicineRoom", holder.transform);
        room.medRoomCamera = Camera("MedicineCamera", holder.transform, false);
        room.medRoomCamera.transform.position = new Vector3(4, 1.3f, 4);
        room.director = Director("MedicineCutscene", 5, holder.transform);
        room.freezingTrigger = Obj("FreezingTrigger", holder.transform);
        room.freezingTrigger.SetActive(false);
        holder.SetActive(true);

        Take("SleepingPills");
        // At 4 s into the 5 s director the freezing trigger is on. Afterwards the player stands at
        // the camera's x of 4 and the enemy uses the Building settings.
        Engine.Run(4f);
        Assert.False(Player.IsActive);
        Assert.True(room.freezingTrigger.activeSelf);

        Engine.Run(2f);
        Assert.True(Player.IsActive);
        Assert.Equal(4f, Player.transform.position.x, 2);
        Assert.Equal(LocationType.Building, Game.Enemy.GetEnemy().Settings.SettingsType);
    }
}
