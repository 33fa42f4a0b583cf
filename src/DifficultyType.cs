/// <summary>
/// Game difficulty chosen in DifficultyMenu and stored in GameSettings.
/// </summary>
public enum DifficultyType
{
    Easy,
    Normal,
    Hard,
    Extreme
}
