/*
 * Scene component that reacts to UI and game-end events. It toggles the pause menu and time scale,
 * shows the save confirmation menu, and spends a hint to show the next hint phrase. On victory or
 * game over it records a completed game when one is earned, then restarts. Handlers are added in
 * OnEnable and removed in OnDisable unless the quit flag is set.
 */
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    /// <summary>
    /// Once this is true, OnDisable leaves the EventManager subscriptions in place.
    /// </summary>
    private bool m_IsQuitting;

    public GameObject pauseMenu;
    public GameObject saveConfirmMenu;

    private void OnApplicationQuit()
    {
        m_IsQuitting = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening(EventNames.UIEvents.PAUSE, Pause);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.SAVE_GAME, ShowSaveMenu);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.HINT, ShowHint);
        EventManager.Instance.StartListening<EndingType>(EventNames.Game.VICTORY, Victory);
        EventManager.Instance.StartListening(EventNames.Game.GAME_OVER, GameOver);
    }

    private void OnDisable()
    {
        if (!m_IsQuitting)
        {
            EventManager.Instance.StopListening(EventNames.UIEvents.PAUSE, Pause);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.SAVE_GAME, ShowSaveMenu);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.HINT, ShowHint);
            EventManager.Instance.StopListening<EndingType>(EventNames.Game.VICTORY, Victory);
            EventManager.Instance.StopListening(EventNames.Game.GAME_OVER, GameOver);
        }
    }

    private void Pause()
    {
        // PAUSE is a toggle: each event flips the menu, so a second event resumes. Resuming
        // restores GameManager.defaultTimeScale rather than 1.
        var paused = !pauseMenu.activeSelf;
        pauseMenu.SetActive(paused);
        Time.timeScale = paused ? 0f : GameManager.Instance.defaultTimeScale;

        if (paused)
            GameManager.Instance.Music.PlayPauseMenu("Pause");
        else
            GameManager.Instance.Music.StopPauseMenu();

        // The new paused state is passed on, so cursor visibility can follow pause and resume.
        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_MOUSE_CURSOR, paused);
    }

    private void ShowSaveMenu(bool value)
    {
        saveConfirmMenu.SetActive(value);
    }

    private void ShowHint(bool value)
    {
        // The bool argument is ignored. Any HINT event spends one hint if at least one is left,
        // and otherwise shows nothing.
        var progress = ProgressManager.Instance.PlayerInfo;
        if (progress.Hints <= 0)
        {
            return;
        }

        progress.Hints--;
        MessageManager.Instance.ShowMessageWithDuration(GameManager.Instance.Hint.NextHint().hintInfo.phrase);
    }

    private void Victory(EndingType type)
    {
        // Every ending type counts as a completed game.
        FinishGame(true);
    }

    private void GameOver()
    {
        // Game over counts as completed only while lives remain above zero; after the last death
        // leaves 0, the game restarts without recording.
        FinishGame(ProgressManager.Instance.PlayerInfo.Lives > 0);
    }

    private void FinishGame(bool completed)
    {
        if (completed)
        {
            GeneralProgressManager.Instance.AddCompletedGame(GameSettings.Instance.Difficulty);
        }

        GameManager.Instance.RestartGame();
    }
}
