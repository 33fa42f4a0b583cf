/// <summary>
/// Holds a message text together with the duration it is shown for.
/// </summary>
public class MessageInfo
{
    public string Message;
    public float Duration;
}
