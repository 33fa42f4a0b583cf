/// <summary>
/// Mutable per-run counters and story flags. ProgressManager.NewGame seeds Lives, Saves and Hints
/// from difficulty, and SaveManager serialises the whole object.
/// </summary>
public class PlayerProgress
{
    public int Lives;
    public int TentLives;
    public int Saves;
    public int Hints;

    public bool SawClownInBedroom;
    public bool TrainingOff;
    public bool PickedUpBoards;
    public bool KnowsHorseCode;
    public bool UsedHorseCode;
    public bool SawAllSlides;
    public bool UsedCodeFromSlides;
    public bool BrokeFence;
    public bool TurnedOffFog;
    public bool FinalBattleStart;
    public bool KilledClown;
}
