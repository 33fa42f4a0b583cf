/// <summary>
/// Identifies each level. LevelBase keys its registry on these values and uses their names as scene
/// names.
/// </summary>
public enum LevelInfo
{
    Bedroom,
    Park,
    Building,
    Labyrinth,
    Tent,
    EndBad,
    EndMedium,
    EndGood,
    EndEasyAfterGhost,
    EndBonusJack
}
