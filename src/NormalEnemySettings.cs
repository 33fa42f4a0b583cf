/// <summary>
/// Normal-difficulty decorator that passes every value through unchanged, so Normal play uses the
/// location values as written while still adding a wrapper layer.
/// </summary>
public class NormalEnemySettings : EnemySettings
{
    private readonly EnemySettings baseSettings;

    public NormalEnemySettings(EnemySettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance;
    public override float LookAngle => baseSettings.LookAngle;
    public override float StepsDistance => baseSettings.StepsDistance;
    public override float SpeedPatrol => baseSettings.SpeedPatrol;
    public override float SpeedHunting => baseSettings.SpeedHunting;
}
