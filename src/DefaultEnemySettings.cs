/// <summary>
/// Baseline enemy values used for LocationType.Default and for unmatched types, and the parent that
/// each location subclass overrides in part.
/// </summary>
public class DefaultEnemySettings : EnemySettings
{
    public DefaultEnemySettings(LocationType t) : base(t)
    {
    }

    public override float LookDistance => 11;
    public override float LookAngle => 160;
    public override float StepsDistance => 30;
    public override float SpeedPatrol => 2;
    public override float SpeedHunting => 4;
}
