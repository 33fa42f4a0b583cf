// The host's part of the start: Unity would load the Start scene from the build; here its objects, the
// Menu and Bedroom scenes, the player and clown prefabs and the game data are built in code.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Lean.Localization;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameWorld
{
    public static readonly string[] Items =
    {
        "KeyChildRoom", "Ticket", "Boards", "Bottle", "KeySecondFloor", "Flashlight", "Screwdriver", "Valve", "Crowbar",
        "SleepingPills", "Meat", "MeatWithPills", "KeyFoodtrack", "Scissors", "AlarmClock", "SlideAlarmClock",
        "SlideArmy", "SlidePills", "SlideTalk", "SlidePlate", "ChainTent", "ChainBasement", "Lock", "HiddenObjectBonus"
    };

    static readonly string[] Tracks = { "Menu", "Park", "Building", "Tent", "Pause", "Freeze", "FightIntro", "Fight", "FiveRooms" };
    static readonly string[] Sounds = { "ChangeLevel", "ExitRoom", "HitDrama", "HitPiano", "Laugh" };

    static readonly string[] AudioNames =
    {
        "AccessDenied", "AccessGranted", "AlarmClock", "Boards", "Bottle", "BoxTableClose", "BoxTableOpen", "Chain", "CodeOne",
        "CodeTwo", "DogEat", "DoorLocked", "DoorMetalClose", "DoorMetalOpen", "DoorWoodClose", "DoorWoodOpen", "FenceUp",
        "FoodTrack", "LeverDown", "LeverUp", "Lock", "Projector", "ProjectorsOff", "ProjectorsOn", "Scissors", "Scream1",
        "ScreamLong", "Scroll", "ShelfPush", "Ticket", "UseKey", "ValveInstall", "Ventilation", "InventoryOpen", "InventoryClose"
    };

    /// <summary>Resets the engine, registers the scenes and loads Start, as Unity does when the game starts.</summary>
    public static void Boot(string dataFolder)
    {
        // Reset comes first so objects and scenes from an earlier boot do not carry into this one;
        // the paths are set next so anything loaded by Start sees the data folder.
        Engine.Reset();
        Application.persistentDataPath = dataFolder;
        Application.dataPath = dataFolder;
        // Each scene is registered as a builder method that runs on load; Start must be loaded
        // first because the Bedroom builder looks up items in the inventory Start creates.
        SceneManager.Register("Start", BuildStart);
        SceneManager.Register("Menu", BuildMenu);
        SceneManager.Register("Bedroom", BuildBedroom);
        SceneManager.LoadScene("Start");
    }

    public static GameObject Obj(string name, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        // Passing false keeps the new object's local position, rotation and scale instead of
        // keeping its world placement under the parent.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Every call makes a new GameObject, so each component added this way sits on its own child
    /// object.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    public static Button Button(string name, Transform parent) => Add<Button>(name, parent);

    public static Text Text(string name, Transform parent) => Add<Text>(name, parent);

    public static BoxCollider Box(string name, Vector3 position, Vector3 size, Transform parent = null)
    {
        var box = Add<BoxCollider>(name, parent);
        box.transform.position = position;
        box.size = size;
        return box;
    }

    public static PlayableDirector Director(string name, double duration, Transform parent = null)
    {
        var director = Add<PlayableDirector>(name, parent);
        // A fresh PlayableAsset is made per director so each cutscene keeps its own duration in
        // seconds.
        director.playableAsset = ScriptableObject.CreateInstance<PlayableAsset>();
        director.playableAsset.duration = duration;
        return director;
    }

    /// <summary>A hiding place with its own camera and a hidden HUD, as a shelter prefab holds them.</summary>
    public static Shelter Shelter(string name, Vector3 position, Vector3 size)
    {
        // The hiding spot is a box collider with a Shelter; its camera starts disabled and its HUD
        // inactive, with a PressKeyHide image inside the HUD.
        var shelter = Box(name, position, size).gameObject.AddComponent<Shelter>();
        shelter.camShelter = Camera(name + "Camera", shelter.transform, false);
        shelter.hud = Obj(name + "Hud");
        shelter.hud.SetActive(false);
        shelter.hud.AddComponent<HUDShelter>().pressKeyHide = Add<Image>("PressKeyHide", shelter.hud.transform);
        return shelter;
    }

    public static Camera Camera(string name, Transform parent, bool enabled)
    {
        var camera = Add<Camera>(name, parent);
        // Every camera built here carries the MainCamera tag, whether or not it starts enabled.
        camera.tag = "MainCamera";
        camera.enabled = enabled;
        return camera;
    }

    /// <summary>
    /// Makes a mono clip at 44100 samples per second; 0.4 seconds gives 17640 samples and 60
    /// seconds gives 2646000.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static Sound[] MakeSounds(params string[] names) =>
        names.Select(n => new Sound { name = n, clip = Clip(n, n == "Menu" || n == "Park" ? 60f : 1f), loop = Tracks.Contains(n), spatialBlend = AudioNames.Contains(n) ? 1f : 0f }).ToArray();

    /// <summary>
    /// Single throws if the name is missing or appears twice, so it needs the inventory built by
    /// BuildStart and unique names in Items.
    /// </summary>
    public static ItemData Item(string name) => GameManager.Instance.Inventory.allInventory.Single(i => i.name == name);

    public static PlayerLevelStart StartPoint(PlayerStartPoint point, Vector3 position, float yaw = 0)
    {
        var mark = Add<PlayerLevelStart>("Start" + point);
        mark.startPoint = point;
        mark.transform.position = position;
        mark.transform.eulerAngles = new Vector3(0, yaw, 0);
        return mark;
    }

    static void BuildStart()
    {
        var root = Obj("GameManager");
        var game = root.AddComponent<GameManager>();
        // Music and Sound share one mixer object; Audio has no mixer set here.
        game.Music = root.AddComponent<MusicManager>();
        game.Music.audioMixer = new AudioMixer();
        game.Music.tracks = MakeSounds(Tracks);
        game.Sound = root.AddComponent<SoundManager>();
        game.Sound.audioMixer = game.Music.audioMixer;
        game.Sound.sounds = MakeSounds(Sounds);
        game.Audio = root.AddComponent<AudioManager>();
        game.Audio.sounds = MakeSounds(AudioNames);
        game.Hint = root.AddComponent<HintManager>();
        // Each phrase line is split at " = " and keeps the key: a line "BuyHint/Key1 = text" gives
        // phrase "BuyHint/Key1" and hintId "Key1"; lines without the prefix are skipped.
        game.Hint.hintsInfo = File.ReadAllLines(Path.Combine(LeanLocalization.PhrasesFolder, "English.txt"))
            .Where(l => l.StartsWith("BuyHint/"))
            .Select(l => l.Split(" = ")[0])
            .Select(phrase => new HintInfo { hintId = phrase.Substring("BuyHint/".Length), phrase = phrase })
            .ToArray();
        game.Message = MessageManager.Instance;
        game.Level = ScriptableObject.CreateInstance<LevelManager>();
        game.Inventory = ScriptableObject.CreateInstance<InventoryManager>();
        // Every item is built once here, in the order of Items, and later looked up by name
        // through Item.
        game.Inventory.allInventory = Items.Select(MakeItem).ToArray();
        game.Player = ScriptableObject.CreateInstance<PlayerManager>();
        game.Player.prefab = Engine.Prefab(BuildPlayer);
        game.Enemy = ScriptableObject.CreateInstance<EnemyManager>();
        var clown = Engine.Prefab(BuildClown);
        // The same clown prefab fills all four slots, so every EnemyKind index spawns the clown.
        game.Enemy.prefabs = new[] { clown, clown, clown, clown };
        // The HUD is built last, after every manager on GameManager has been set.
        BuildHud();
    }

    static ItemData MakeItem(string name)
    {
        var item = ScriptableObject.CreateInstance<ItemData>();
        item.name = name;
        item.image = Sprite.Create(name);
        // Pickup and use messages are keys under Items/, the use key adding Used; e.g. Ticket
        // gives Items/Ticket and Items/TicketUsed.
        item.messageOnPickup = "Items/" + name;
        item.messageOnDrop = "Items/" + name + "Used";
        // Only the flashlight is reusable; the flashlight and every item whose name starts with
        // Slide are flagged notDropped.
        item.reusable = name == "Flashlight";
        item.notDropped = name == "Flashlight" || name.StartsWith("Slide");
        return item;
    }

    static GameObject BuildPlayer()
    {
        var player = Obj("Player");
        player.tag = "Player";
        var controller = player.AddComponent<CharacterController>();
        // With center y 0.77 and height 1.45 the capsule runs from about 0.045 to 1.495, and the
        // camera below sits at 1.3 inside it.
        controller.height = 1.45f;
        controller.radius = 0.33f;
        controller.center = new Vector3(0, 0.77f, 0.08f);
        player.AddComponent<Animator>();
        player.AddComponent<Player>();
        var animatorSpeed = player.AddComponent<AnimatorSpeedController>();
        animatorSpeed.animatorSpeedMin = 0.5f;
        animatorSpeed.deltaAnimatorMax = 0.5f;
        animatorSpeed.deltaSpeedMax = 4f;
        player.AddComponent<WalkKeyboard>();
        player.AddComponent<LookMouse>();
        player.AddComponent<ActionsKeyboard>();
        player.AddComponent<InteractKeyboard>();
        var camera = Camera("Camera", player.transform, true);
        camera.transform.localPosition = new Vector3(0, 1.3f, 0.1f);
        camera.gameObject.AddComponent<AudioListener>();
        // The flashlight is a light on the camera, so it points where the player looks; it starts
        // off.
        Add<Light>("Flashlight", camera.transform).enabled = false;
        // The PlayerSkin and PlayerSound tags and the SoundSphere child are set here so other code
        // can find these parts by tag or type.
        Add<SkinnedMeshRenderer>("Body", player.transform).tag = "PlayerSkin";
        Add<SoundSphere>("SoundSphere", player.transform);
        var steps = Add<AudioSource>("Footsteps", player.transform);
        steps.tag = "PlayerSound";
        var footsteps = player.AddComponent<Footsteps>();
        footsteps.footstepsSource = steps.gameObject;
        // These names must match private fields of Footsteps exactly; SetClips gives each field
        // one 0.4 second clip.
        SetClips(footsteps, "clipsConcrete", "clipsMud", "clipsMetal", "clipsWood", "clipsTrash", "сlipsSitFoot", "сlipsSitHand", "сlipsVentilationHand", "сlipsVentilationFoot");
        var heartbeat = player.AddComponent<HearbeatControl>();
        heartbeat.audioSource = Add<AudioSource>("Heartbeat", player.transform);
        // The heartbeat clip is 0.3 seconds, equal to minPause.
        heartbeat.audioSource.clip = Clip("Heartbeat", 0.3f);
        heartbeat.audioSource.playOnAwake = false;
        heartbeat.minPause = 0.3f;
        heartbeat.maxPause = 1.5f;
        heartbeat.coefficientPause = 1f;
        return player;
    }

    static GameObject BuildClown()
    {
        var clown = Obj("Clown");
        clown.tag = "Enemy";
        var agent = clown.AddComponent<NavMeshAgent>();
        // A stopping distance of 0.1 is what Enemy.IsDestination compares remaining distance
        // against.
        agent.stoppingDistance = 0.1f;
        clown.AddComponent<Animator>();
        clown.AddComponent<Enemy>();
        var speed = clown.AddComponent<AnimatorClownSpeedController>();
        speed.animatorSpeedMin = 0.5f;
        speed.deltaAnimatorMax = 1f;
        speed.deltaSpeedMax = 2f;
        // A kinematic body lets the box collider report hits and triggers while the agent, not
        // physics, moves the clown.
        clown.AddComponent<Rigidbody>().isKinematic = true;
        var body = clown.AddComponent<BoxCollider>();
        // Center 1 and height 2 make the body span from the feet at 0 up to 2.
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(0.6f, 2f, 0.6f);
        // The Head child at 1.8 gives Enemy its eye point through EnemyLook, and its ClownScream
        // tag is where EnemyManager.Scream plays.
        var head = Add<EnemyLook>("Head", clown.transform);
        head.transform.localPosition = new Vector3(0, 1.8f, 0);
        head.tag = "ClownScream";
        Add<SkinnedMeshRenderer>("Body", clown.transform);
        var steps = Add<AudioSource>("Footsteps", clown.transform);
        steps.tag = "EnemyFootsteps";
        var footsteps = clown.AddComponent<ClownFootsteps>();
        footsteps.footstepsSource = steps.gameObject;
        SetClips(footsteps, "clipsConcrete", "clipsMud", "clipsMetal", "clipsWood", "clipsTrash");
        return clown;
    }

    /// <summary>Fills private serialized clip arrays, as Unity does from the prefab asset.</summary>
    public static void SetClips(Component component, params string[] fields)
    {
        // GetField returns null when a name matches no private instance field, and SetValue then
        // throws, so each name must match exactly.
        foreach (var field in fields)
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, new[] { Clip(field, 0.4f) });
    }

    static void BuildHud()
    {
        var hudObject = Obj("HUD");
        var canvas = hudObject.AddComponent<Canvas>();
        // The canvas starts disabled; the HUD objects are built in full but not drawn until
        // something enables it.
        canvas.enabled = false;
        var hud = hudObject.AddComponent<HUD>();
        var ui = hudObject.AddComponent<UIEventListener>();
        var h = hudObject.transform;

        hud.inventory = Obj("Inventory", h, typeof(RectTransform)).transform;
        var panel = Obj("InventoryPanel", hud.inventory, typeof(RectTransform)).transform;
        // Only TopArrow carries InventoryButton, so only it reacts to vertical swipes; the side
        // arrows are plain buttons.
        Obj("TopArrow", panel, typeof(RectTransform), typeof(Button), typeof(InventoryButton));
        Button("LeftArrow", panel);
        Button("RightArrow", panel);
        // Five inventory cells, Cell1 to Cell5, each with an image and a drag-and-drop handler.
        for (int i = 1; i <= 5; i++) Obj("Cell" + i, panel, typeof(RectTransform), typeof(Image), typeof(ItemDragAndDropHandler));
        hud.eventMessage = Obj("EventMessage", h, typeof(RectTransform), typeof(Text), typeof(Message)).transform;
        hud.itemView = Obj("ItemView", h);
        hud.itemImage = Add<Image>("ItemImage", hud.itemView.transform);
        hud.itemMessage = Text("ItemMessage", hud.itemView.transform);
        hud.itemResumeButton = Button("ItemResume", hud.itemView.transform);
        hud.itemView.SetActive(false);
        // Six life images, Life1 to Life6, added straight under the HUD.
        hud.lives = Enumerable.Range(1, 6).Select(i => Add<Image>("Life" + i, h)).ToArray();
        hud.centerPoint = Obj("CenterPoint", h);
        hud.takePoint = Add<Image>("TakePoint", h);
        hud.takePoint.gameObject.SetActive(false);
        hud.tabImage = Sprite.Create("Tab");
        var blood = Obj("Blood", h, typeof(Image), typeof(BloodScreen));
        var screen = blood.GetComponent<BloodScreen>();
        (screen.blood1, screen.blood2, screen.blood3, screen.blood4) = (Sprite.Create("Blood1"), Sprite.Create("Blood2"), Sprite.Create("Blood3"), Sprite.Create("Blood4"));
        blood.SetActive(false);
        var ice = Add<Image>("Ice", h);
        // The ice overlay takes its material from the shader found by the name Ice.
        ice.material = new Material(Shader.Find("Ice"));
        ice.gameObject.SetActive(false);

        var pause = Add<PauseMenu>("PauseMenu", h);
        var p = pause.transform;
        pause.hintCountText = Text("HintCount", p);
        pause.question = Obj("MainMenuQuestion", p);
        pause.yes = Button("PauseYes", pause.question.transform);
        pause.no = Button("PauseNo", pause.question.transform);
        pause.mainMenu = Button("PauseMainMenu", p);
        pause.resume = Button("Resume", p);
        pause.hint = Button("HintButton", p);
        pause.slider = Add<Slider>("Sensitivity", p);
        pause.language = Add<Dropdown>("Language", p);
        pause.quality = Add<Dropdown>("Quality", p);
        pause.imageEffects = Add<Toggle>("ImageEffects", p);
        pause.music = Add<Slider>("MusicVolume", p);
        pause.sound = Add<Slider>("SoundVolume", p);
        // Pause and save menus start inactive; UIEventListener gets their objects through
        // pauseMenu and saveConfirmMenu.
        pause.gameObject.SetActive(false);
        ui.pauseMenu = pause.gameObject;

        var save = Add<SaveConfirmMenu>("SaveConfirmMenu", h);
        var s = save.transform;
        save.question = Obj("SaveQuestion", s);
        save.saveCountText = Text("SaveCount", s);
        save.yes = Button("SaveYes", save.question.transform);
        save.no = Button("SaveNo", save.question.transform);
        save.successWindow = Obj("SaveSuccess", s);
        save.errorWindow = Obj("SaveError", s);
        // Both result windows start hidden along with the menu.
        save.successWindow.SetActive(false);
        save.errorWindow.SetActive(false);
        save.gameObject.SetActive(false);
        ui.saveConfirmMenu = save.gameObject;
    }

    static void BuildMenu()
    {
        // The menu scene has its own enabled camera, built with no parent.
        Camera("MenuCamera", null, true);
        var menu = Add<MainMenu>("MainMenu");
        var m = menu.transform;
        menu.continueGame = Button("Continue", m);
        menu.newGame = Button("NewGame", m);
        menu.quit = Button("Quit", m);
        menu.facebook = Button("Facebook", m);
        menu.vk = Button("Vk", m);
        menu.instagram = Button("Instagram", m);
        menu.youtube = Button("Youtube", m);
        menu.newGameConfirm = Obj("NewGameConfirm", m);
        menu.newGameYes = Button("NewGameYes", menu.newGameConfirm.transform);
        menu.newGameNo = Button("NewGameNo", menu.newGameConfirm.transform);

        var difficulty = Add<DifficultyMenu>("DifficultyMenu");
        difficulty.easy = Button("Easy", difficulty.transform);
        difficulty.normal = Button("Normal", difficulty.transform);
        difficulty.hard = Button("Hard", difficulty.transform);
        difficulty.extreme = Button("Extreme", difficulty.transform);
        // Menus chain Main, then Difficulty, then Loading: MainMenu gets the difficulty menu as
        // nextMenu, and DifficultyMenu shows loadingMenu when a level starts loading.
        menu.nextMenu = difficulty.gameObject;

        var loading = Add<LoadingMenu>("LoadingMenu");
        loading.LoadingIcon = Obj("LoadingIcon", loading.transform).transform;
        difficulty.loadingMenu = loading.gameObject;
        // Both follow-up menus start inactive, so only the main menu shows when the scene opens.
        difficulty.gameObject.SetActive(false);
        loading.gameObject.SetActive(false);
    }

    static void BuildBedroom()
    {
        // Center -0.5 and height 1 put the floor's top surface at y 0; it is tagged Wood.
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40)).tag = "Wood";
        // Both start points sit 0.01 above the floor at the origin, so a new game and a respawn
        // start in the same spot.
        StartPoint(PlayerStartPoint.Bedroom, new Vector3(0, 0.01f, 0));
        StartPoint(PlayerStartPoint.Respawn, new Vector3(0, 0.01f, 0));

        var bedroom = Add<Bedroom>("Bedroom");
        bedroom.room = Obj("Room");
        bedroom.barrier = Obj("Barrier");
        bedroom.wakeUp = Director("WakeUp", 3);
        bedroom.wakeUpAfterDead = Director("WakeUpAfterDead", 3);
        bedroom.skip = Button("SkipWakeUp", null);

        // The bed is the room's hiding place, 2 by 0.6 by 1 with its top at 0.6, and puts the
        // player in the lying pose.
        Shelter("Bed", new Vector3(0, 0.3f, 3), new Vector3(2, 0.6f, 1)).type = HidingPose.Lying;

        var enter = Add<EnterBedroom>("EnterBedroom", bedroom.room.transform);
        enter.startPoint = Obj("ClownStart", enter.transform).transform;
        // The clown's entry runs from z 9 to z 5, toward the bed at z 3.
        enter.startPoint.position = new Vector3(0, 0, 9);
        enter.endPoint = Obj("ClownEnd", enter.transform).transform;
        enter.endPoint.position = new Vector3(0, 0, 5);
        enter.director = Director("ClownInBedroom", 6, enter.transform);
        enter.skip = Button("SkipClown", enter.transform);
        enter.clownSpeed = 1f;
        enter.animatorSpeed = 1f;

        // The child-room key is a small pickup at (-3, 0.5, 0), linked to the shared KeyChildRoom
        // item.
        var key = Box("KeyChildRoom", new Vector3(-3, 0.5f, 0), new Vector3(0.3f, 0.3f, 0.3f)).gameObject.AddComponent<InventoryItem>();
        key.item = Item("KeyChildRoom");

        var door = Box("BedroomDoor", new Vector3(0, 1, -3), new Vector3(1, 2, 0.2f)).gameObject;
        var cutscene = door.AddComponent<CutsceneDoor>();
        // The door starts locked and opens only with the KeyChildRoom item through DoorWithKey;
        // its exit cutscene lasts 4 seconds.
        cutscene.Locked = true;
        cutscene.director = Director("ExitBedroom", 4);
        // The exit camera starts disabled, 2 units behind the door at player eye height 1.3.
        cutscene.cutCamera = Camera("ExitCamera", null, false);
        cutscene.cutCamera.transform.position = new Vector3(0, 1.3f, -5);
        cutscene.room = bedroom.room;
        // The door gets the same room and barrier objects as Bedroom.
        cutscene.barier = bedroom.barrier;
        var lockDoor = door.AddComponent<DoorWithKey>();
        lockDoor.itemsToInteract = new[] { Item("KeyChildRoom") };

        var clock = Add<ClockChangeTime>("Clock");
        clock.hoursArrow = Obj("Hours", clock.transform).transform;
        clock.minutesArrow = Obj("Minutes", clock.transform).transform;
    }
}
