/// <summary>
/// Baseline player values used for Default and unmatched locations, which each location subclass
/// extends; heartbeat distance is 0 here.
/// </summary>
public class DefaultPlayerSettings : PlayerSettings
{
    public DefaultPlayerSettings(LocationType t) : base(t)
    {
    }

    public override float LookDistance => 30;
    public override float StepsDistance => 10;
    public override float HearbeatDistance => 0;
}
