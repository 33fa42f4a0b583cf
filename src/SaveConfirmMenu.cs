/*
 * Asks whether to spend one of the player's saves. On enable it shows the remaining count,
 * captures the player's save point and shows the cursor. Yes spends a save and calls
 * SaveManager.Save, then shows a success or error window. No closes the dialog through SAVE_GAME
 * false and hides the cursor.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SaveConfirmMenu : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable, so the saved point is where the player stood when the dialog opened; the
    /// yes handler casts it back to non-nullable.
    /// </summary>
    private PlayerStartPoint? playerSavePoint = null;

    public GameObject question;
    public Text saveCountText;
    public Button yes;
    public Button no;
    public GameObject successWindow;
    public GameObject errorWindow;

    void Start()
    {
        yes.onClick.AddListener(delegate
        {
            PlayerProgress playerInfo = ProgressManager.Instance.PlayerInfo;
            // The count is decremented before saving and restored if Save returns false, so a
            // failed save costs nothing.
            playerInfo.Saves--;

            if (SaveManager.Instance.Save((PlayerStartPoint) playerSavePoint))
            {
                StartCoroutine(ShowWindow(successWindow));
            }
            else
            {
                playerInfo.Saves++;
                StartCoroutine(ShowWindow(errorWindow));
            }
        });

        no.onClick.AddListener(delegate
        {
            EventManager.Instance.SendEvent(EventNames.UIEvents.SAVE_GAME, false);
            EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_MOUSE_CURSOR, false);
        });
    }


    void OnEnable()
    {
        question.SetActive(true);
        saveCountText.text = string.Format(MessageManager.Instance.GetMessageByPhraseName("Menu/SaveCount"),
            ProgressManager.Instance.PlayerInfo.Saves);
        playerSavePoint = GameManager.Instance.Player.GetSavePoint();
        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_MOUSE_CURSOR, true);
    }

    IEnumerator ShowWindow(GameObject window)
    {
        window.SetActive(true);

        // The real-time wait still elapses while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(GameSettings.Instance.TimePurchaseWindow);

        window.SetActive(false);
        // The dialog closes only after the result window has been shown for the full delay.
        EventManager.Instance.SendEvent(EventNames.UIEvents.SAVE_GAME, false);
        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_MOUSE_CURSOR, false);
    }
}
