/// <summary>
/// Saved state of one named object: whether it was taken, plus an array of usage flags.
/// </summary>
public class ProgressInfo
{
    public bool[] UsedList;
    public bool Taken;
}
