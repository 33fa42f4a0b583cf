/// <summary>
/// Pairs a level with the player start point to use in it; SaveManager.Load builds one from saved
/// data.
/// </summary>
public class PlayerLevel
{
    public LevelInfo level;
    public PlayerStartPoint startPoint;

    public PlayerLevel(LevelInfo level, PlayerStartPoint startPoint)
    {
        this.level = level;
        this.startPoint = startPoint;
    }
}
