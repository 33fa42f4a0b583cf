/// <summary>
/// Park player values: sight 35 and heartbeat 35, while steps keep the default 10.
/// </summary>
public class ParkPlayerSettings : DefaultPlayerSettings
{
    public ParkPlayerSettings(LocationType t) : base(t)
    {
    }

    public override float LookDistance => 35;
    public override float HearbeatDistance => 35;
}
