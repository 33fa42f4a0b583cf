/// <summary>
/// Decorator that raises only look distance, by 12% over any enemy settings, so 11 reads as 12.32.
/// Because it can wrap a difficulty wrapper, the two factors multiply.
/// </summary>
public class LookBoostEnemySettings : EnemySettings
{
    private readonly EnemySettings baseSettings;

    public LookBoostEnemySettings(EnemySettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance * 1.12f;
    public override float LookAngle => baseSettings.LookAngle;
    public override float StepsDistance => baseSettings.StepsDistance;
    public override float SpeedPatrol => baseSettings.SpeedPatrol;
    public override float SpeedHunting => baseSettings.SpeedHunting;
}
