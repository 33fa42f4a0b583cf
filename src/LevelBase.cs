/*
 * Fixed registry of levels, one entry per LevelInfo value, and only Bedroom is flagged DontUnload.
 * Each level gets a single main scene named after its enum value. GetLevel finds an entry by
 * value, and GetAllLevels returns the shared list itself, so a caller's changes affect later
 * lookups.
 */
using System.Collections.Generic;
using System.Linq;

public class LevelBase
{
    private static readonly List<LevelBase> Levels = new List<LevelBase>
    {
        new LevelBase(LevelInfo.Bedroom, true),
        new LevelBase(LevelInfo.Park),
        new LevelBase(LevelInfo.Building),
        new LevelBase(LevelInfo.Labyrinth),
        new LevelBase(LevelInfo.Tent),
        new LevelBase(LevelInfo.EndBad),
        new LevelBase(LevelInfo.EndMedium),
        new LevelBase(LevelInfo.EndGood),
        new LevelBase(LevelInfo.EndEasyAfterGhost),
        new LevelBase(LevelInfo.EndBonusJack)
    };

    public LevelInfo Level { get; }
    public List<LevelScene> Scenes { get; }
    public bool DontUnload { get; }

    private LevelBase(LevelInfo level, bool dontUnload = false)
    {
        Level = level;
        // The scene name is the enum name, so LevelInfo.Park gives a main scene named "Park".
        Scenes = new List<LevelScene> { new LevelScene(level.ToString(), true) };
        DontUnload = dontUnload;
    }

    public static LevelBase GetLevel(LevelInfo level)
    {
        // Single throws when a value has no entry or more than one, so each new LevelInfo member
        // needs exactly one line in Levels.
        return Levels.Single(l => l.Level == level);
    }

    public static List<LevelBase> GetAllLevels()
    {
        return Levels;
    }
}
