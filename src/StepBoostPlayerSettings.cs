/// <summary>
/// Decorator that raises only player step distance, by 12%, so the default 10 reads as 11.2. Sight
/// and heartbeat pass through, and it can stack on a difficulty wrapper.
/// </summary>
public class StepBoostPlayerSettings : PlayerSettings
{
    private readonly PlayerSettings baseSettings;

    public StepBoostPlayerSettings(PlayerSettings settings) : base(settings.SettingsType)
    {
        baseSettings = settings;
    }

    public override float LookDistance => baseSettings.LookDistance;
    public override float StepsDistance => baseSettings.StepsDistance * 1.12f;
    public override float HearbeatDistance => baseSettings.HearbeatDistance;
}
