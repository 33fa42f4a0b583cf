/// <summary>
/// Tent enemy values: sight 30, angle 270 and hunting speed 2.5 replace the defaults, while steps
/// 30 and patrol speed 2 are inherited.
/// </summary>
public class TentEnemySettings : DefaultEnemySettings
{
    public TentEnemySettings(LocationType t) : base(t)
    {
    }

    public override float LookDistance => 30;
    public override float LookAngle => 270;
    public override float SpeedHunting => 2.5f;
}
