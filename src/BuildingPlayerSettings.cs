/// <summary>
/// Building player values match the basement's: steps 5 and heartbeat 20, with sight 30 inherited.
/// </summary>
public class BuildingPlayerSettings : DefaultPlayerSettings
{
    public BuildingPlayerSettings(LocationType t) : base(t)
    {
    }

    public override float StepsDistance => 5;
    public override float HearbeatDistance => 20;
}
