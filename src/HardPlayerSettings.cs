/// <summary>
/// Hard-difficulty player decorator: step distance scales by 1.1, so the default 10 reads as 11;
/// sight and heartbeat are read straight from the wrapped object.
/// </summary>
public class HardPlayerSettings : PlayerSettings
{
    private readonly PlayerSettings baseSettings;

    public HardPlayerSettings(PlayerSettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance;
    public override float StepsDistance => baseSettings.StepsDistance * 1.1f;
    public override float HearbeatDistance => baseSettings.HearbeatDistance;
}
