/// <summary>
/// Easy-difficulty player decorator: only step distance changes, scaled by 0.8, so the default 10
/// reads as 8; sight and heartbeat pass through unchanged.
/// </summary>
public class EasyPlayerSettings : PlayerSettings
{
    private readonly PlayerSettings baseSettings;

    public EasyPlayerSettings(PlayerSettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance;
    public override float StepsDistance { get { return baseSettings.StepsDistance * 0.8f; } }
    public override float HearbeatDistance => baseSettings.HearbeatDistance;
}
