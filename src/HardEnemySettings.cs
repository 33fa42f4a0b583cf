/// <summary>
/// Hard-difficulty decorator: sight and both speeds scale by 1.1 and step range by 0.9, so a park
/// step range of 14 reads as 12.6; angle passes through.
/// </summary>
public class HardEnemySettings : EnemySettings
{
    private readonly EnemySettings baseSettings;

    public HardEnemySettings(EnemySettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance * 1.1f;
    public override float LookAngle => baseSettings.LookAngle;
    public override float StepsDistance => baseSettings.StepsDistance * 0.9f;
    public override float SpeedPatrol => baseSettings.SpeedPatrol * 1.1f;
    public override float SpeedHunting => baseSettings.SpeedHunting * 1.1f;
}
