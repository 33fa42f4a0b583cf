/*
 * Drives one Text element from UI events: plain messages, timed messages, and multi-line big
 * messages shown one line at a time. _messageReady works as a lock. While a timed or big message
 * holds it, plain and timed messages are dropped, HideMessage does nothing, and big messages wait.
 * The Scheduler callback, or the end of the big-message coroutine, releases the lock and then
 * hides the text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    bool _isQuitting;
    Text _messageText;
    bool _messageReady;

    void Awake()
    {
        _messageText = GetComponent<Text>();
        _messageReady = true;
    }

    void OnApplicationQuit()
    {
        _isQuitting = true;
    }

    void OnEnable()
    {
        EventManager.Instance.StartListening<MessageInfo>(EventNames.UIEvents.SHOW_MESSAGE_WITH_DURATION, ShowMessageWitDuration);
        EventManager.Instance.StartListening<MessageInfo>(EventNames.UIEvents.SHOW_BIG_MESSAGE_WITH_DURATION, ShowBigMessageWitDuration);
        EventManager.Instance.StartListening<string>(EventNames.UIEvents.SHOW_MESSAGE, ShowMessage);
        EventManager.Instance.StartListening(EventNames.UIEvents.HIDE_MESSAGE, HideMessage);
    }

    void OnDisable()
    {
        if (!_isQuitting)
        {
            Debug.Log("EnemyManager отписка от событий");
            EventManager.Instance.StopListening<MessageInfo>(EventNames.UIEvents.SHOW_MESSAGE_WITH_DURATION, ShowMessageWitDuration);
            EventManager.Instance.StopListening<MessageInfo>(EventNames.UIEvents.SHOW_BIG_MESSAGE_WITH_DURATION, ShowBigMessageWitDuration);
            EventManager.Instance.StopListening<string>(EventNames.UIEvents.SHOW_MESSAGE, ShowMessage);
            EventManager.Instance.StopListening(EventNames.UIEvents.HIDE_MESSAGE, HideMessage);
        }
    }

    void ShowMessageWitDuration(MessageInfo messageInfo)
    {
        // A timed message that arrives while another holds the lock is dropped, not queued.
        if (!_messageReady)
        {
            return;
        }
        _messageReady = false;

        _messageText.text = messageInfo.Message;
        _messageText.enabled = true;

        Scheduler.Invoke(this, () =>
        {
            _messageReady = true;
            HideMessage();
        }, messageInfo.Duration);
    }

    void ShowMessage(string message)
    {
        // Null or empty text is ignored rather than clearing the element.
        if (string.IsNullOrEmpty(message) || !_messageReady)
        {
            return;
        }
        _messageText.text = message;
        _messageText.enabled = true;
    }

    void HideMessage()
    {
        // Ignored while the lock is held, so HIDE_MESSAGE cannot cut a timed or big message short.
        if (_messageReady)
        {
            _messageText.text = "";
            _messageText.enabled = false;
        }        
    }

    void ShowBigMessageWitDuration(MessageInfo messageInfo)
    {
        StartCoroutine(ShowBigMessageIE(messageInfo));
    }

    IEnumerator ShowBigMessageIE(MessageInfo messageInfo)
    {
        // Waits, checking once per frame, until the lock is free.
        while (!_messageReady)
        {
            yield return null;
        }

        yield return StartCoroutine(ShowBigTextMessageIE(messageInfo));
    }

    IEnumerator ShowBigTextMessageIE(MessageInfo messageInfo)
    {
        // Each non-empty line is shown for Duration seconds: "A\n\nB" with Duration 2 shows A,
        // then B, for 4 seconds in all.
        string[] subStrings = messageInfo.Message.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        _messageReady = false;
        _messageText.enabled = true;

        foreach (var part in subStrings)
        {
            _messageText.text = part;
            yield return new WaitForSeconds(messageInfo.Duration);
        }

        _messageReady = true;
        HideMessage();
    }

}
