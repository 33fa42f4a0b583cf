/// <summary>
/// Location kinds that PlayerManager.Create passes to PlayerSettings.GetSettings; Default is used
/// when none is given.
/// </summary>
public enum LocationType
{
    Default,
    Park,
    Building,
    Basement,
    Labyrinth,
    Tent
}
