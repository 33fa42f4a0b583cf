/// <summary>
/// Ending kinds, listed from Bad through Good, then Bonus.
/// </summary>
public enum EndingType
{
    Bad,
    Minimum,
    Medium,
    Good,
    Bonus
}
