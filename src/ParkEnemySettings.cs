/// <summary>
/// Park enemy values: sight 15, steps 14 and patrol speed 2.5 replace the defaults; hunting speed 4
/// matches the default.
/// </summary>
public class ParkEnemySettings : DefaultEnemySettings
{
    public ParkEnemySettings(LocationType t) : base(t)
    {
    }

    public override float LookDistance => 15;
    public override float StepsDistance => 14;
    public override float SpeedPatrol => 2.5f;
    public override float SpeedHunting => 4;
}
