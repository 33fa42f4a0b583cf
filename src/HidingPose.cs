/// <summary>
/// Whether a shelter keeps the hiding player standing or lying; the bed in the Bedroom scene uses
/// Lying.
/// </summary>
public enum HidingPose
{
    Standing,
    Lying
}
