/// <summary>
/// Distinguishes three levers, all named for the Ferris wheel.
/// </summary>
public enum LeverId
{
    FerrisWheelFirst,
    FerrisWheelSecond,
    FerrisWheelThird
}
