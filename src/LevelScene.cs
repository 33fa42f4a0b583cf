/// <summary>
/// Names one scene of a level and says whether it is that level's main scene.
/// </summary>
public class LevelScene
{
    public string Name { get; }
    public bool IsMain { get; }

    public LevelScene(string name, bool isMain)
    {
        Name = name;
        IsMain = isMain;
    }
}
