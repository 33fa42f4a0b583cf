/*
 * Process-wide holder of the current run's progress: player counters and two name-keyed tables,
 * one for interactable objects and one for inventory objects. NewGame replaces all three with
 * fresh instances seeded from difficulty settings. SaveManager reads these properties when saving
 * and replaces them when loading.
 */
using System.Collections.Generic;

public class ProgressManager
{
    public static ProgressManager Instance { get; } = new ProgressManager();

    public PlayerProgress PlayerInfo { get; set; } = new PlayerProgress();
    public Dictionary<string, ProgressInfo> InteractableObjects { get; set; } = new Dictionary<string, ProgressInfo>();
    public Dictionary<string, ProgressInfo> InventoryObjects { get; set; } = new Dictionary<string, ProgressInfo>();

    public void NewGame()
    {
        PlayerInfo = new PlayerProgress
        {
            Lives = DifficultySettings.GetPlayerLives(),
            Saves = DifficultySettings.GetPlayerSaves(),
            Hints = DifficultySettings.GetPlayerHints()
        };
        // Keys are object names, so two objects that share a name also share one entry.
        InteractableObjects = new Dictionary<string, ProgressInfo>();
        InventoryObjects = new Dictionary<string, ProgressInfo>();
    }

    public ProgressInfo GetInteractableObject(string name)
    {
        // An unknown name gives null rather than throwing, so callers such as InventoryItem must
        // check for null.
        return InteractableObjects.TryGetValue(name, out var info) ? info : null;
    }

    public void AddInteractableObject(string name, ProgressInfo info)
    {
        // Assigning through the indexer overwrites any existing entry, so repeated adds under one
        // name keep the last info.
        InteractableObjects[name] = info;
    }

    public void RemoveInteractableObject(string name)
    {
        InteractableObjects.Remove(name);
    }

    public ProgressInfo GetInventoryObject(string name)
    {
        return InventoryObjects.TryGetValue(name, out var info) ? info : null;
    }

    public void AddInventoryObject(string name, ProgressInfo info)
    {
        InventoryObjects[name] = info;
    }
}
