/// <summary>
/// Extreme-difficulty decorator: sight and both speeds scale by 1.3 and step range by 0.8, so a
/// default hunting speed of 4 reads as 5.2; look angle passes through.
/// </summary>
public class ExtremeEnemySettings : EnemySettings
{
    private readonly EnemySettings baseSettings;

    public ExtremeEnemySettings(EnemySettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance * 1.3f;
    public override float LookAngle => baseSettings.LookAngle;
    public override float StepsDistance => baseSettings.StepsDistance * 0.8f;
    public override float SpeedPatrol => baseSettings.SpeedPatrol * 1.3f;
    public override float SpeedHunting => baseSettings.SpeedHunting * 1.3f;
}
