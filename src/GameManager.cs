/*
 * Drives the game's top-level flow from one scene object that holds references to the other
 * managers. Start loads the general save and hands Init to Scheduler; Init starts menu music,
 * subscribes to the level loader's two events and loads the menu. When a level loads,
 * OnLevelLoaded spawns the player, any enemy and the level's music, and OnLevelLoadFinished then
 * decides whether the player's camera stays on. RestartGame tears down player, enemy, level info
 * and inventory before going back to the menu.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public float defaultTimeScale = 1;

    /// <summary>
    /// When set, every loaded level takes the test branch in OnLevelLoaded instead of the normal
    /// spawn.
    /// </summary>
    public bool editorMode;
    [Header("Для тестов")] public bool offAds;

    public bool withoutRateUs;
    public bool withoutShop;

    [Header("Managers")] public PlayerManager Player;

    public InventoryManager Inventory;
    public EnemyManager Enemy;
    public AudioManager Audio;
    public LevelManager Level;
    public MessageManager Message;
    public MusicManager Music;
    public SoundManager Sound;
    public HintManager Hint;

    public void RestartGame()
    {
        Player.Remove();
        Enemy.Remove();
        Level.ClearInfo();
        Inventory.Clear();
        Music.Play("Menu", false);

        Level.LoadMenu();
    }

    private void Start()
    {
        Debug.Log("Запуск GameManager");

        SaveManager.Instance.LoadGeneral();
        Scheduler.Invoke(this, Init, 0.0f);
    }

    private void Init()
    {
        Music.Play("Menu", false);
        // The handlers are attached before LoadMenu, so a load started by that call can already
        // reach them.
        Level.levelLoaded += OnLevelLoaded;
        Level.loaderFinish += OnLevelLoadFinished;
        Level.LoadMenu();
    }

    private void OnLevelLoaded(object sender, LevelLoadedEventArgs e)
    {
        var level = e.playerLevel.level;
        // The test branch marks the hints before FirstRoom done and spawns test player and enemy,
        // skipping camera, Freddy and music.
        if (editorMode)
        {
            Hint.Test("FirstRoom");
            Player.Create(PlayerStartPoint.Test, GetRoomType(level), true);
            Enemy.Create(EnemyKind.Test, GetRoomType(level));
            return;
        }

        // The last argument is false only for the bedroom; the camera is switched off here and
        // OnLevelLoadFinished turns it back on except in the bedroom.
        Player.Create(e.playerLevel.startPoint, GetRoomType(level), level != LevelInfo.Bedroom);
        Player.SetActiveOnlyCamera(false);
        AddFreddyIfNeeded(level);
        // Labyrinth and any other level have no case, so no music is started for them here.
        switch (level)
        {
            case LevelInfo.Bedroom:
                Music.Play("Park", false);
                break;
            case LevelInfo.Park:
            {
                Music.Play("Park", false);
                EventManager.Instance.SendEvent(EventNames.Game.PARK_REALTIME_LIGHT, true);
                break;
            }
            case LevelInfo.Building:
                Music.Play("Building", false);
                break;
            case LevelInfo.Tent:
                Music.Play("Tent", false);
                break;
        }
    }

    private void OnLevelLoadFinished()
    {
        Player.SetActiveOnlyCamera(Level.CurrentLevel.Level != LevelInfo.Bedroom);
    }

    /// <summary>
    /// The bedroom shares the park's location type, and unlisted levels fall back to Default.
    /// </summary>
    private LocationType GetRoomType(LevelInfo level)
    {
        switch (level)
        {
            case LevelInfo.Park:
            case LevelInfo.Bedroom:
                return LocationType.Park;
            case LevelInfo.Building:
                return LocationType.Building;
            case LevelInfo.Labyrinth:
                return LocationType.Labyrinth;
            case LevelInfo.Tent:
                return LocationType.Tent;
            default:
                return LocationType.Default;
        }
    }

    private void AddFreddyIfNeeded(LevelInfo level)
    {
        // An enemy is added only after the boards are picked up and while the clown is not killed,
        // and only in Park or Building.
        if (!ProgressManager.Instance.PlayerInfo.PickedUpBoards ||
            ProgressManager.Instance.PlayerInfo.KilledClown)
        {
            return;
        }

        switch (level)
        {
            case LevelInfo.Park:
                Enemy.Create(EnemyKind.Park, LocationType.Park);
                break;
            case LevelInfo.Building:
                Enemy.Create(EnemyKind.Building, LocationType.Building);
                break;
        }
    }
}
