/*
 * Stores two files under the persistent data path with DataContractSerializer: the current run in
 * save.dat and general progress in general.dat. Save collects progress, difficulty, the current
 * level, inventory item names, ids of done hints and both object tables. Load pushes all of these
 * back and ends by asking the level manager to load the saved level at the saved point. Write and
 * Read log exceptions instead of throwing and report failure as false or null, so a missing or
 * unreadable file simply means nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

public class SaveManager
{
    public static SaveManager Instance { get; } = new SaveManager();

    private static string SavePath => Path.Combine(Application.persistentDataPath, "save.dat");
    private static string GeneralPath => Path.Combine(Application.persistentDataPath, "general.dat");

    /// <summary>
    /// Serialized as a whole. Items and Hints hold names and ids only. Renaming or retyping a
    /// member changes the file format, so existing save files may no longer read back in full.
    /// </summary>
    public class SaveData
    {
        public PlayerProgress Progress;
        public DifficultyType Difficulty;
        public LevelInfo Level;
        public PlayerStartPoint Point;
        public List<string> Items;
        public List<string> Hints;
        public Dictionary<string, ProgressInfo> InteractableObjects;
        public Dictionary<string, ProgressInfo> InventoryObjects;
    }

    public bool Save(PlayerStartPoint point)
    {
        // Only a negative Saves count blocks saving; zero still saves, and the count is not
        // decremented here.
        if (ProgressManager.Instance.PlayerInfo.Saves < 0)
        {
            return false;
        }

        var game = GameManager.Instance;
        return Write(SavePath, new SaveData
        {
            Progress = ProgressManager.Instance.PlayerInfo,
            Difficulty = GameSettings.Instance.Difficulty,
            Level = game.Level.CurrentLevel.Level,
            Point = point,
            Items = game.Inventory.Items.Select(item => item.name).ToList(),
            Hints = game.Hint.Hints.Where(hint => hint.Value.isDone).Select(hint => hint.Key).ToList(),
            InteractableObjects = ProgressManager.Instance.InteractableObjects,
            InventoryObjects = ProgressManager.Instance.InventoryObjects
        });
    }

    public bool Load()
    {
        var data = Read<SaveData>(SavePath);
        if (data == null)
        {
            return false;
        }

        // The level load comes last because objects in the new level read ProgressManager, as
        // InventoryItem does in Start, so the saved tables must already be in place.
        GameSettings.Instance.Difficulty = data.Difficulty;
        ProgressManager.Instance.PlayerInfo = data.Progress;
        ProgressManager.Instance.InteractableObjects = data.InteractableObjects;
        ProgressManager.Instance.InventoryObjects = data.InventoryObjects;
        GameManager.Instance.Inventory.LoadProgress(data.Items);
        GameManager.Instance.Hint.LoadProgress(data.Hints);
        GameManager.Instance.Level.LoadSavedGame(new PlayerLevel(data.Level, data.Point));
        return true;
    }

    public bool ExistsSaveFile()
    {
        return File.Exists(SavePath);
    }

    public void Delete()
    {
        if (ExistsSaveFile())
        {
            File.Delete(SavePath);
        }
    }

    public void SaveGeneral()
    {
        Write(GeneralPath, GeneralProgressManager.Instance);
    }

    public void LoadGeneral()
    {
        var progress = Read<GeneralProgressManager>(GeneralPath);
        if (progress != null)
        {
            GeneralProgressManager.LoadProgress(progress);
        }
    }

    private static bool Write<T>(string path, T data)
    {
        try
        {
            // Creates the folder when it is absent and leaves an existing one as it is.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, data);
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.Log($"Не удалось сохранить {path}: {e.Message}");
            return false;
        }
    }

    /// <summary>
    /// A missing file is an expected case and returns null without logging; only read or parse
    /// errors are logged.
    /// </summary>
    private static T Read<T>(string path) where T : class
    {
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }
        catch (Exception e)
        {
            Debug.Log($"Не удалось прочитать {path}: {e.Message}");
            return null;
        }
    }
}
