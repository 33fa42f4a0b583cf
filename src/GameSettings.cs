/*
 * Holds one shared set of game options with their defaults, read and changed by other code through
 * Instance; DifficultyMenu overwrites Difficulty when a new game starts.
 */
using UnityEngine;

public class GameSettings
{
    /// <summary>
    /// Created once when the class is first used; fields are plain public values, so any code can
    /// change them.
    /// </summary>
    public static GameSettings Instance { get; } = new GameSettings();

    public DifficultyType Difficulty = DifficultyType.Normal;
    public Color FogColor = new Color(0.12f, 0.12f, 0.15f);
    public bool ImageEffects = true;
    public QualityType Quality = QualityType.High;
    public float SensitivityHor = 2f;
    public float SensitivityVert = 2f;
    public float TimeShowLoading = 2f;
    public float TimePurchaseWindow = 2f;
}
