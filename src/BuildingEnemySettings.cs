/// <summary>
/// Building enemy values: steps 12 replaces the default 30, and sight, angle and both speeds are
/// inherited.
/// </summary>
public class BuildingEnemySettings : DefaultEnemySettings
{
    public BuildingEnemySettings(LocationType t) : base(t)
    {
    }

    public override float StepsDistance => 12;
    public override float SpeedHunting => 4;
}
