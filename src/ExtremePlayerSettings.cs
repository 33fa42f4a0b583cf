/// <summary>
/// Extreme-difficulty player decorator: only step distance changes, scaled by 1.3, so basement
/// steps of 5 read as 6.5; sight and heartbeat pass through.
/// </summary>
public class ExtremePlayerSettings : PlayerSettings
{
    private readonly PlayerSettings baseSettings;

    public ExtremePlayerSettings(PlayerSettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance;
    public override float StepsDistance => baseSettings.StepsDistance * 1.3f;
    public override float HearbeatDistance => baseSettings.HearbeatDistance;
}
