/*
 * Maps GameSettings.Instance.Difficulty to per-difficulty values: it wraps location settings in a
 * difficulty decorator and returns fixed counts of lives, saves and hints. Every method reads the
 * difficulty at call time, so a settings object built before a difficulty change keeps the wrapper
 * chosen when it was built. A difficulty value that matches no case gets Normal's numbers, or the
 * location settings unwrapped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class DifficultySettings
{
    /// <summary>
    /// Returns a new wrapper that reads through to settings on every access; an unrecognised
    /// difficulty returns settings itself, unscaled.
    /// </summary>
    public static EnemySettings GetSettings(EnemySettings settings)
    {
        switch (GameSettings.Instance.Difficulty)
        {
            case DifficultyType.Easy: return new EasyEnemySettings(settings);
            case DifficultyType.Normal: return new NormalEnemySettings(settings);
            case DifficultyType.Hard: return new HardEnemySettings(settings);
            case DifficultyType.Extreme: return new ExtremeEnemySettings(settings);
            default: return settings;
        }
    }

    /// <summary>
    /// Player counterpart of the enemy overload, with the same fallback to the unwrapped object.
    /// </summary>
    public static PlayerSettings GetSettings(PlayerSettings settings)
    {
        switch (GameSettings.Instance.Difficulty)
        {
            case DifficultyType.Easy: return new EasyPlayerSettings(settings);
            case DifficultyType.Normal: return new NormalPlayerSettings(settings);
            case DifficultyType.Hard: return new HardPlayerSettings(settings);
            case DifficultyType.Extreme: return new ExtremePlayerSettings(settings);
            default: return settings;
        }
    }

    /// <summary>
    /// Lives fall by one per step, from 6 on Easy to 3 on Extreme; an unknown difficulty gets
    /// Normal's 5.
    /// </summary>
    public static int GetPlayerLives()
    {
        switch (GameSettings.Instance.Difficulty)
        {
            case DifficultyType.Easy: return 6;
            case DifficultyType.Normal: return 5;
            case DifficultyType.Hard: return 4;
            case DifficultyType.Extreme: return 3;
            default: return 5;
        }
    }

    /// <summary>
    /// Hard and Extreme share a single save, and an unknown difficulty gets Normal's 2.
    /// </summary>
    public static int GetPlayerSaves()
    {
        switch (GameSettings.Instance.Difficulty)
        {
            case DifficultyType.Easy: return 3;
            case DifficultyType.Normal: return 2;
            case DifficultyType.Hard:
            case DifficultyType.Extreme:
                return 1;
            default: return 2;
        }
    }

    public static int GetPlayerHints()
    {
        switch (GameSettings.Instance.Difficulty)
        {
            case DifficultyType.Easy: return 10;
            case DifficultyType.Normal: return 5;
            case DifficultyType.Hard: return 1;
            case DifficultyType.Extreme: return 0;
            default: return 5;
        }
    }

    /// <summary>
    /// Hints are on for Easy, Normal and any unrecognised difficulty, and off for Hard and Extreme.
    /// </summary>
    public static bool UseHints()
    {
        switch (GameSettings.Instance.Difficulty)
        {
            case DifficultyType.Easy:
            case DifficultyType.Normal:
                return true;

            case DifficultyType.Hard:
            case DifficultyType.Extreme:
                return false;

            default:
                return true;
        }
    }
}
