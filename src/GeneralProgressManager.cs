/*
 * Holds save-wide progress, the collected jacks and the difficulties completed, in one
 * serializable instance that SaveManager writes. LoadProgress swaps a loaded object in as
 * Instance, and AddJack and AddCompletedGame save right after each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class GeneralProgressManager
{
    public static GeneralProgressManager Instance { get; private set; } = new GeneralProgressManager();
    private List<string> _jacks;
    private Dictionary<DifficultyType, bool> _completedGames;

    private GeneralProgressManager()
    {
        Init();
    }

    /// <summary>
    /// True only at exactly 13 entries; AddJack does not check HasJack, so a repeated name also
    /// counts.
    /// </summary>
    public bool AllJacks => _jacks.Count == 13;

    private void Init()
    {
        _jacks = new List<string>();
        _completedGames = new Dictionary<DifficultyType, bool>();
    }

    public static void LoadProgress(GeneralProgressManager manager)
    {
        Instance = manager;
    }

    public bool HasJack(string name)
    {
        return _jacks.Any(e => e == name);
    }

    public void AddJack(string name)
    {
        _jacks.Add(name);
        SaveProgress();
    }

    public int CountJacks()
    {
        return _jacks.Count;
    }

    public void AddCompletedGame(DifficultyType type)
    {
        // The null checks cover an instance that came through LoadProgress without the dictionary
        // set.
        if (_completedGames == null) _completedGames = new Dictionary<DifficultyType, bool>();

        if (_completedGames.ContainsKey(type))
            _completedGames[type] = true;
        else
            _completedGames.Add(type, true);
        SaveProgress();
    }

    public bool IsCompletedGame(DifficultyType type)
    {
        if (_completedGames == null) return false;
        return _completedGames.ContainsKey(type) && _completedGames[type];
    }

    private void SaveProgress()
    {
        SaveManager.Instance.SaveGeneral();
    }
}
