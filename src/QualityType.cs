/// <summary>
/// Quality levels read by Quality.QualitySettings; Ultra falls through to each switch's default
/// branch.
/// </summary>
public enum QualityType
{
    Low,
    Medium,
    High,
    Ultra
}
