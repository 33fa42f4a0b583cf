/// <summary>
/// Labyrinth enemy values: only steps change, to 10 instead of the default 30.
/// </summary>
public class LabyrinthEnemySettings : DefaultEnemySettings
{
    public LabyrinthEnemySettings(LocationType t) : base(t)
    {
    }

    public override float StepsDistance => 10;
}
