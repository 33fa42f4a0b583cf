/*
 * These tests check objects that react to an inventory item dropped on them, plus a few that are
 * simply operated. They cover doors with keys, a bridge, chains and a lock, dog food, a food
 * truck, a valve, a vent, a tent hole, a horse and train terminal with skippable cutscenes, a code
 * lock, a projector with letter lock, a medicine rack and a bedside box. The helpers place an
 * object, take the item, stand facing the object and drop the item at screen centre. RecordUsed
 * seeds saved progress, so objects that read it on start-up come back already used. Each test
 * starts from a new game with patrol points.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static TestScenes;

public class PuzzleTests : GameTest
{
    /// <summary>
    /// Spot is the default place for a puzzle object, at the same height and depth that the other
    /// placements use.
    /// </summary>
    static readonly Vector3 Spot = new Vector3(3, 1.3f, 2);

    public PuzzleTests()
    {
        StartNewGame();
        AddPatrolPoints(new Vector3(-10, 0, 10), 5);
    }

    /// <summary>
    /// Make places the component at Spot and sets the items it accepts, looked up by name.
    /// </summary>
    static T Make<T>(string name, params string[] items) where T : InteractWithInventoryItem
    {
        var puzzle = Place<T>(name, Spot);
        puzzle.itemsToInteract = items.Select(GameWorld.Item).ToArray();
        return puzzle;
    }

    /// <summary>
    /// Use takes the item, stands facing the target and takes one step so the view updates. Only
    /// then is the item dropped at screen centre, where the target now is.
    /// </summary>
    static void Use(Component target, string item)
    {
        Take(item);
        StandBefore(target.transform.position);
        Engine.Step();
        DropOnScreenCenter(item);
    }

    /// <summary>
    /// RecordUsed adds a progress entry whose UsedList holds count true values, as if the object
    /// had already been used before a load.
    /// </summary>
    static void RecordUsed(string name, int count = 1) =>
        ProgressManager.Instance.AddInteractableObject(name, new ProgressInfo { UsedList = Enumerable.Repeat(true, count).ToArray() });

    [Fact]
    public void J11_DoorWithKeyUnlocksAndComesBackUnlocked()
    {
        // The door is placed locked, but the progress entry recorded for its name makes
        // DoorWithKey unlock it on the first step.
        RecordUsed("KitchenDoor");
        var restored = Place<Door>("KitchenDoor", new Vector3(-3, 1.3f, 2));
        restored.Locked = true;
        restored.gameObject.AddComponent<DoorWithKey>();
        Engine.Step();
        Assert.False(restored.Locked);

        var door = Make<DoorWithKey>("LibraryDoor", "KeySecondFloor");
        var locked = door.gameObject.AddComponent<Door>();
        locked.Locked = true;
        Engine.Step();
        // Dropping the accepted key on the door unlocks the Door component on the same object.
        Use(door, "KeySecondFloor");
        Assert.False(locked.Locked);
    }

    static Bridge MakeBridge(string name)
    {
        var bridge = Make<Bridge>(name, "Boards");
        // The hidden boards child is looked up by this exact name after use, which shows it and
        // disables both the bridge collider and the child trigger.
        GameWorld.Obj("Boards ЗАПЕЧЬ", bridge.transform).SetActive(false);
        GameWorld.Box("Trigger", Spot, Vector3.one, bridge.transform).isTrigger = true;
        return bridge;
    }

    [Fact]
    public void J11_BridgeGetsItsBoards()
    {
        var bridge = MakeBridge("Bridge");
        Engine.Step();
        Use(bridge, "Boards");

        Assert.True(bridge.transform.Find("Boards ЗАПЕЧЬ").gameObject.activeSelf);
        Assert.False(bridge.GetComponent<BoxCollider>().enabled);
        Assert.False(bridge.transform.Find("Trigger").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void J11_ChainsThenLockCloseTheFence()
    {
        var boat = Make<Chain>("ChainBoat", "ChainBasement");
        boat.chain = GameWorld.Obj("BoatChain");
        boat.chain.SetActive(false);
        boat.targetName = "Boat";
        var door = Place<Chain>("ChainDoor", new Vector3(-3, 1.3f, 2));
        door.itemsToInteract = new[] { GameWorld.Item("ChainTent") };
        door.chain = GameWorld.Obj("DoorChain");
        door.chain.SetActive(false);
        door.targetName = "Fence";
        var lockObject = Place<Lock>("Lock", new Vector3(0, 1.3f, 2));
        lockObject.itemsToInteract = new[] { GameWorld.Item("Lock") };
        // The lock's collider starts disabled; it becomes usable only once both chains are in
        // place.
        lockObject.GetComponent<BoxCollider>().enabled = false;
        (lockObject.chainBoat, lockObject.chainDoor) = (boat, door);
        lockObject.chainShort = boat.chain;
        lockObject.chainLong = door.chain;
        lockObject.chainFull = GameWorld.Obj("ChainFull");
        lockObject.lockChain = GameWorld.Obj("LockChain");
        lockObject.lockChain.SetActive(false);
        Engine.Step();

        Use(boat, "ChainBasement");
        Assert.True(boat.chain.activeSelf);
        Assert.True(Game.Hint.Hints["UseChainBoat"].isDone);
        // With only the boat chain placed, the lock stays disabled, and the chain's hint is marked
        // done.
        Assert.False(lockObject.GetComponent<BoxCollider>().enabled);
        Use(door, "ChainTent");
        // Placing the second chain enables the lock's collider.
        Assert.True(lockObject.GetComponent<BoxCollider>().enabled);

        // Using the lock shows the lock chain, hides the door chain and removes ChainDoor's
        // progress entry.
        Use(lockObject, "Lock");
        Assert.True(lockObject.lockChain.activeSelf);
        Assert.False(door.chain.activeSelf);
        Assert.Null(ProgressManager.Instance.GetInteractableObject("ChainDoor"));
    }

    [Fact]
    public void J11_DogFoodOnlyOpensTheBackyardWithMeatWithPills()
    {
        var food = Make<DogFood>("DogFood", "Meat", "MeatWithPills");
        food.EnterTrigger = GameWorld.Obj("Backyard");
        food.dogHouse = GameWorld.Add<AudioSource>("DogHouse").gameObject;
        Engine.Step();

        // Plain meat is accepted, but the backyard object stays active and the message says the
        // dog keeps guarding.
        Use(food, "Meat");
        Assert.True(food.EnterTrigger.activeSelf);
        Assert.Equal("The dog eats the meat and keeps guarding the yard", Message);

        // Removing the progress entry and clearing the first used flag lets the same object accept
        // a second item.
        ProgressManager.Instance.RemoveInteractableObject("DogFood");
        food.usedList[0] = false;
        // Meat with pills deactivates the backyard object.
        Use(food, "MeatWithPills");
        Assert.False(food.EnterTrigger.activeSelf);
    }

    [Fact]
    public void J11_FoodTrackValveVentilationAndTentHoleDoTheirWork()
    {
        var track = Make<FoodTrack>("FoodTrack", "KeyFoodtrack");
        Engine.Step();
        Use(track, "KeyFoodtrack");
        Engine.Run(1f);
        // One second after the key is used, the food truck has turned to 270 degrees about x.
        Assert.Equal(270f, track.transform.eulerAngles.x, 1);

        // The recorded progress makes the valve base show its valve on start-up with no item used.
        RecordUsed("ValveBase");
        var valve = Place<ValveBase>("ValveBase", new Vector3(-3, 1.3f, 2));
        valve.valve = GameWorld.Obj("Valve");
        valve.valve.SetActive(false);
        Engine.Step();
        Assert.True(valve.valve.activeSelf);

        var vent = Place<Ventilation>("Ventilation", new Vector3(6, 1.3f, 2));
        vent.itemsToInteract = new[] { GameWorld.Item("Screwdriver") };
        Engine.Step();
        Use(vent, "Screwdriver");
        Engine.Run(2f);
        // Two seconds after the screwdriver, the vent has moved from z 2 to 3.05.
        Assert.Equal(3.05f, vent.transform.position.z, 2);

        var hole = Place<TentHole>("TentHole", new Vector3(9, 1.3f, 2));
        hole.itemsToInteract = new[] { GameWorld.Item("Scissors") };
        Engine.Step();
        // The tent hole stays active right after the scissors and is deactivated within 4 seconds.
        Use(hole, "Scissors");
        Assert.True(hole.gameObject.activeSelf);
        Engine.Run(4f);
        Assert.False(hole.gameObject.activeSelf);
    }

    static Horse MakeHorse()
    {
        var horse = Make<Horse>("Horse", "Bottle");
        horse.gameObject.AddComponent<MeshRenderer>();
        // The horse's renderer is expected to end up with this exact material once the code is
        // revealed.
        horse.code = new Material(Shader.Find("Code"));
        horse.directorHorse = GameWorld.Director("HorseCutscene", 3);
        horse.cameraHorse = GameWorld.Camera("HorseCamera", null, false);
        horse.skip = GameWorld.Button("SkipHorse", null);
        Engine.Step();
        return horse;
    }

    static TrainTerminal MakeTerminal()
    {
        var terminal = Make<TrainTerminal>("TrainTerminal", "Ticket");
        terminal.director = GameWorld.Director("TrainCutscene", 3);
        terminal.skip = GameWorld.Button("SkipTrain", null);
        terminal.train = GameWorld.Obj("Train");
        terminal.boards = GameWorld.Obj("Boards");
        terminal.signalButton = GameWorld.Add<MeshRenderer>("TrainButton").gameObject;
        terminal.wallTrigger = GameWorld.Box("WallTrigger", Vector3.zero, Vector3.one);
        terminal.fence = new[] { GameWorld.Obj("Fence") };
        Engine.Step();
        return terminal;
    }

    [Theory]
    [InlineData("SkipHorse")]
    [InlineData("SkipTrain")]
    public void J25_HorseAndTrainSkipsHandControlBack(string skip)
    {
        // Both cutscenes are built the same way, so one theory covers each skip button.
        Component cutscene = skip == "SkipHorse" ? MakeHorse() : MakeTerminal();
        Use(cutscene, skip == "SkipHorse" ? "Bottle" : "Ticket");
        Engine.Run(1f);
        Assert.False(Player.IsActive);

        // Skipping hands control back at once and leaves an enemy in the scene. Half a second
        // later the skip button is gone and the player is still active.
        Click(skip);
        Assert.True(Player.IsActive);
        Assert.False(Player.IsLockControl);
        Assert.NotNull(Game.Enemy.GetEnemy());
        Engine.Run(0.5f);
        Assert.Null(GameObject.Find(skip));
        Assert.True(Player.IsActive);
    }

    [Fact]
    public void J11_HorseGivesTheCodeThatOpensTheCodeLock()
    {
        var door = Place<ChangeLevelDoor>("BuildingDoor", new Vector3(-6, 1.3f, 2));
        door.Locked = true;
        var codeLock = Place<CodeLock>("CodeLock", new Vector3(-3, 1.3f, 2));
        codeLock.door = door;
        codeLock.signalLamp = GameWorld.Add<MeshRenderer>("Lamp").gameObject;
        var horse = MakeHorse();

        // Before the code is known, operating the lock only shows a message and the door stays
        // locked.
        Operate(codeLock.transform);
        Assert.Equal("I need a code to open this", Message);
        Assert.True(door.Locked);

        Use(horse, "Bottle");
        Engine.Run(1f);
        Assert.False(Player.IsActive);
        Engine.Run(3f);
        Assert.True(Player.IsActive);
        Assert.True(Progress.KnowsHorseCode);
        // Assert.Same checks that the renderer now uses the horse's code material instance itself.
        Assert.Same(horse.code, horse.GetComponent<Renderer>().material);
        Assert.NotNull(Game.Enemy.GetEnemy());
        // The enemy is removed, and 3 seconds pass before the lock is operated with the code
        // known.
        Game.Enemy.Remove();

        Engine.Run(3f);
        Operate(codeLock.transform);
        Engine.Run(3.5f);
        // The door unlocks, the code counts as used, and the lamp turns green.
        Assert.False(door.Locked);
        Assert.True(Progress.UsedHorseCode);
        Assert.Equal(Color.green, codeLock.signalLamp.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void J11_TrainTerminalTakesTheTicketAndLeavesTheBoards()
    {
        var terminal = MakeTerminal();

        Use(terminal, "Ticket");
        Engine.Run(1f);
        Assert.False(Player.IsActive);
        Engine.Run(3f);

        Assert.True(Player.IsActive);
        // After the cutscene the train object is gone and the Boards inventory entry is still not
        // taken.
        Assert.Null(GameObject.Find("Train"));
        Assert.False(ProgressManager.Instance.GetInventoryObject("Boards").Taken);
        Assert.NotNull(Game.Enemy.GetEnemy());
    }

    [Fact]
    public void J11_AllFiveSlidesOpenTheLettersLockThatWaitsForTheAlarmClock()
    {
        // The box is configured while inactive, so the projector's deferred Awake sees its light,
        // plane, lens, timing and items.
        var box = GameWorld.Box("Projector", Spot, new Vector3(1, 1, 0.2f)).gameObject;
        box.SetActive(false);
        var projector = box.AddComponent<Projector>();
        projector.projectorLight = GameWorld.Add<Light>("ProjectorLight").gameObject;
        projector.projectorPlane = GameWorld.Add<MeshRenderer>("ProjectorPlane").gameObject;
        projector.projectorLens = GameWorld.Add<MeshRenderer>("ProjectorLens").gameObject;
        // Each slide shows for 1 second, and the loop below waits 1.5 seconds per slide so each
        // finishes before the next.
        projector.timeShowSlide = 1f;
        projector.itemsToInteract = new[] { "SlideArmy", "SlideTalk", "SlideAlarmClock", "SlidePlate", "SlidePills" }.Select(GameWorld.Item).ToArray();
        box.SetActive(true);
        var door = Place<Door>("ArenaDoor", new Vector3(-3, 1.3f, 6));
        door.Locked = true;
        door.gameObject.AddComponent<NavMeshObstacle>();
        var letters = Place<LettersLock>("LettersLock", new Vector3(-3, 1.3f, 2));
        letters.door = door;
        letters.signalLamp = GameWorld.Add<MeshRenderer>("LettersLamp").gameObject;
        Engine.Step();

        // Before every slide has been seen, the letter lock asks for a code.
        Operate(letters.transform);
        Assert.Equal("I need a code to open this", Message);

        foreach (var slide in projector.itemsToInteract)
        {
            Use(projector, slide.name);
            Engine.Run(1.5f);
        }
        Assert.True(Progress.SawAllSlides);

        Operate(letters.transform);
        Engine.Run(4f);
        Assert.True(Progress.UsedCodeFromSlides);
        // Opening the letter lock swaps the door's Door component for RequiredAlarmClock.
        Assert.NotNull(door.GetComponent<RequiredAlarmClock>());
        Assert.Null(door.GetComponent<Door>());

        // Taking the alarm clock removes RequiredAlarmClock and restores an unlocked Door.
        Take("AlarmClock");
        Engine.Run(0.5f);
        Assert.Null(door.GetComponent<RequiredAlarmClock>());
        Assert.False(door.GetComponent<Door>().Locked);
    }

    [Fact]
    public void J11_MedicineRackAndBedsideBoxMove()
    {
        var rack = Place<MedicineRack>("MedicineRack", Spot);
        Operate(rack.transform);
        Engine.Run(3f);
        // The rack slides from z 2 to 3.1 and its component is removed, so it moves only once.
        Assert.Equal(3.1f, rack.transform.position.z, 2);
        Assert.Null(rack.GetComponent<MedicineRack>());

        var box = Place<BedsideTableBox>("BedsideBox", new Vector3(-3, 1.3f, 2));
        Operate(box.transform);
        Engine.Run(1f);
        // The box toggles: the first operation pulls it out to z 1.7 and the second pushes it back
        // to 2.
        Assert.Equal(1.7f, box.transform.position.z, 2);
        Operate(box.transform);
        Engine.Run(1f);
        Assert.Equal(2f, box.transform.position.z, 2);
    }
}
