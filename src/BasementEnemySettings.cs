/// <summary>
/// Basement enemy values: sight 10 and steps 12 replace the defaults 11 and 30, and the other
/// values are inherited.
/// </summary>
public class BasementEnemySettings : DefaultEnemySettings
{
    public BasementEnemySettings(LocationType t) : base(t)
    {
    }

    public override float LookDistance => 10;
    public override float StepsDistance => 12;
    public override float SpeedHunting => 4;
}
