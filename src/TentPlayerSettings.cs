/// <summary>
/// Tent player values: only sight changes, to 50 instead of 30.
/// </summary>
public class TentPlayerSettings : DefaultPlayerSettings
{
    public TentPlayerSettings(LocationType t) : base(t)
    {
    }

    public override float LookDistance => 50;
}
