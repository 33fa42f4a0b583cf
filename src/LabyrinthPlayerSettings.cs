/// <summary>
/// Labyrinth player values: steps 5 instead of 10, with sight 30 and heartbeat 0 inherited.
/// </summary>
public class LabyrinthPlayerSettings : DefaultPlayerSettings
{
    public LabyrinthPlayerSettings(LocationType t) : base(t)
    {
    }

    public override float StepsDistance => 5;
}
