/// <summary>
/// A hint id and the localization phrase it comes from; GameWorld derives both from BuyHint/ lines
/// in the English phrases file.
/// </summary>
[System.Serializable]
public class HintInfo
{
    public string hintId;
    public string phrase;
}
