/// <summary>
/// Normal-difficulty player decorator: look, step and heartbeat distances are read straight from
/// the wrapped object, leaving the location values as written.
/// </summary>
public class NormalPlayerSettings : PlayerSettings
{
    private readonly PlayerSettings baseSettings;

    public NormalPlayerSettings(PlayerSettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance;
    public override float StepsDistance => baseSettings.StepsDistance;
    public override float HearbeatDistance => baseSettings.HearbeatDistance;
}
