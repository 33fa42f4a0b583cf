/*
 * Sends localized UI messages: each call turns a phrase name into text through LeanLocalization
 * and sends it through EventManager, with an optional display duration defaulting to 2.5 seconds.
 * A single shared instance is reached through Instance.
 */
using Lean.Localization;

public class MessageManager
{
    private static readonly MessageManager instance = new MessageManager();
    
    private float m_DefaultTime = 2.5f;
    
    public static MessageManager Instance => instance;

    /// <summary>
    /// Uses m_DefaultTime, 2.5 seconds.
    /// </summary>
    public void ShowMessageWithDuration(string text)
    {
        ShowMessageWithDuration(text, m_DefaultTime);
    }

    public void ShowMessageWithDuration(string text, float duration)
    {
        MessageInfo messageWithDurationArgs = new MessageInfo()
        {
            Message = GetMessageByPhraseName(text),
            Duration = duration
        };
        EventManager.Instance.SendEvent(EventNames.UIEvents.SHOW_MESSAGE_WITH_DURATION, messageWithDurationArgs);
    }
    
    /// <summary>
    /// Same as ShowMessageWithDuration but sent on the big-message event.
    /// </summary>
    public void ShowBigMessageWithDuration(string text, float duration)
    {
        MessageInfo messageWithDurationArgs = new MessageInfo()
        {
            Message = GetMessageByPhraseName(text),
            Duration = duration
        };
        EventManager.Instance.SendEvent(EventNames.UIEvents.SHOW_BIG_MESSAGE_WITH_DURATION, messageWithDurationArgs);
    }

    /// <summary>
    /// Sends only the translated text, with no duration.
    /// </summary>
    public void ShowMessage(string text)
    {
        EventManager.Instance.SendEvent(EventNames.UIEvents.SHOW_MESSAGE, GetMessageByPhraseName(text));
    }
    
    public void HideMessage()
    {
        EventManager.Instance.SendEvent(EventNames.UIEvents.HIDE_MESSAGE);
    }
    
    public string GetMessageByPhraseName(string phraseName)
    {
        return LeanLocalization.GetTranslationText(phraseName);
    }
}
