/*
 * Builds small test levels and ending scenes from GameWorld helpers and registers them with
 * SceneManager by name. It also offers helpers to place objects, aim the player and drop inventory
 * items. Register must run before any test loads Park or Building; RegisterEndings does the same
 * for the ending levels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using static GameWorld;

/// <summary>Small level scenes for the tests, built the way GameWorld builds the bedroom.</summary>
public static class TestScenes
{
    public static void Register()
    {
        SceneManager.Register("Park", () =>
        {
            // The park starts at its entry point, saves at SaveAutomatPark, and its door leads to
            // Building.
            Level(PlayerStartPoint.Park, PlayerStartPoint.SaveAutomatPark, LevelInfo.Building, PlayerStartPoint.Building);
            var light = Obj("RealtimeLight");
            // The light is created inactive and handed to ParkController, which holds the
            // reference.
            light.SetActive(false);
            Add<ParkController>("ParkController").realtimeLight = light;
        });
        SceneManager.Register("Building", () => Level(PlayerStartPoint.Building, PlayerStartPoint.SaveAutomatBuilding, LevelInfo.Park, PlayerStartPoint.ParkFromBuilding));
    }

    public static void RegisterEndings()
    {
        Ending(LevelInfo.EndBad, EndingType.Bad);
        Ending(LevelInfo.EndMedium, EndingType.Medium);
        Ending(LevelInfo.EndGood, EndingType.Good);
        Ending(LevelInfo.EndEasyAfterGhost, EndingType.Minimum);
        Ending(LevelInfo.EndBonusJack, EndingType.Bonus);
    }

    /// <summary>
    /// Each ending scene is named after its LevelInfo value and holds a FinalScene with the given
    /// type, a director and a skip button placed under the scene.
    /// </summary>
    static void Ending(LevelInfo level, EndingType type) => SceneManager.Register(level.ToString(), () =>
    {
        var scene = Add<FinalScene>("Final" + level);
        scene.type = type;
        scene.director = Director("Director" + level, 2);
        scene.skip = Button("Skip" + level, scene.transform);
    });

    /// <summary>
    /// Every level gets the same layout along x: entry at 20, ParkFromBuilding at 25 and the save
    /// point at 30. The door sits in front of the entry and the automat in front of the save point,
    /// both at z 3.
    /// </summary>
    static void Level(PlayerStartPoint entry, PlayerStartPoint save, LevelInfo next, PlayerStartPoint nextPoint)
    {
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200)).tag = "Concrete";
        StartPoint(entry, new Vector3(20, 0.01f, 0));
        StartPoint(save, new Vector3(30, 0.01f, 0));
        // This point is added in both levels, so a door can lead to it from either one.
        StartPoint(PlayerStartPoint.ParkFromBuilding, new Vector3(25, 0.01f, 0));
        // With the defaults, the four patrol points land at x 40, 50, 60 and 70, with z fixed at
        // 40.
        AddPatrolPoints(new Vector3(40, 0, 40), 10);

        var door = Box("LevelDoor", new Vector3(20, 1.3f, 3), new Vector3(1, 1, 0.2f)).gameObject.AddComponent<ChangeLevelDoor>();
        door.nextLevel = next;
        door.playerStartPoint = nextPoint;
        Box("SaveAutomat", new Vector3(30, 1.3f, 3), new Vector3(1, 1, 0.2f)).gameObject.AddComponent<SaveAutomat>().SavePoint = save;
    }

    public static void AddPatrolPoints(Vector3 first, float step, int count = 4)
    {
        for (int i = 0; i < count; i++)
        {
            var point = Obj("PatrolPoint" + i);
            point.tag = "PatrolPoint";
            point.transform.position = first + new Vector3(i * step, 0, 0);
        }
    }

    /// <summary>
    /// Uses the same box size as the door and the automat.
    /// </summary>
    public static T Place<T>(string name, Vector3 position) where T : Component =>
        Box(name, position, new Vector3(1, 1, 0.2f)).gameObject.AddComponent<T>();

    /// <summary>Puts the player on the floor a distance in front of a point, looking at it.</summary>
    public static void StandBefore(Vector3 point, float distance = 1f)
    {
        var player = GameManager.Instance.Player.GetPlayer();
        player.transform.position = new Vector3(point.x, 0.01f, point.z - distance);
        player.transform.eulerAngles = Vector3.zero;
        var camera = player.GetComponentInChildren<Camera>().transform;
        var look = point - camera.position;
        // Pitch is atan(-y/z) of the camera-to-point vector, so a point above the camera gives a
        // negative x angle, which in Unity tilts the view up. This needs look.z above zero,
        // meaning the camera must sit in front of the point's z.
        camera.localEulerAngles = new Vector3(Mathf.Atan(-look.y / look.z) * Mathf.Rad2Deg, 0, 0);
    }

    /// <summary>Drags the inventory cell that holds the item and drops it on what the screen centre shows.</summary>
    public static void DropOnScreenCenter(string item)
    {
        Input.mousePosition = new Vector3(960, 540, 0);
        // First throws if no inventory cell holds an item of that name; the null check skips empty
        // cells.
        var cell = Object.FindObjectsOfType<ItemDragAndDropHandler>().First(c => c.InventoryItem?.name == item);
        // The mouse and the pointer event share one point, so the drop lands where the mouse is.
        var drag = new PointerEventData(null) { position = new Vector2(960, 540), dragging = true };
        cell.OnBeginDrag(drag);
        cell.OnDrag(drag);
        cell.OnEndDrag(drag);
        // Begin, drag and end run in that order within one frame, and then a single engine step
        // runs before returning.
        Engine.Step();
    }
}
