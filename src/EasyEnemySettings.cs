/// <summary>
/// Easy-difficulty decorator over another enemy settings object: sight and both speeds drop to 85%
/// and step range rises 15%, so default sight 11 reads as 9.35. Look angle passes through, and
/// every value is recomputed from the wrapped object on each read.
/// </summary>
public class EasyEnemySettings : EnemySettings
{
    private readonly EnemySettings baseSettings;

    public EasyEnemySettings(EnemySettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance * 0.85f;
    public override float LookAngle => baseSettings.LookAngle;
    public override float StepsDistance => baseSettings.StepsDistance * 1.15f;
    public override float SpeedPatrol => baseSettings.SpeedPatrol * 0.85f;
    public override float SpeedHunting => baseSettings.SpeedHunting * 0.85f;
}
