/// <summary>
/// Pairs a hint's description with a flag saying whether that hint has been used.
/// </summary>
public class Hint
{
    public bool isDone;
    public HintInfo hintInfo;
}
