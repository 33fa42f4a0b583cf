/*
 * Spins a loading icon, stops the music and plays the level-change sound, then allows async
 * activation after GameSettings.TimeShowLoading. Once the level loader reports done, it hides
 * itself and starts loading the park level, and also the bad-ending scene when the player has one
 * life left.
 */
using UnityEngine;

public class LoadingMenu : MonoBehaviour
{
    public Transform LoadingIcon;
    public float iconRotationSpeed = 1.5f;

    void Start()
    {
        GameManager.Instance.Music.StopPlaying();
        GameManager.Instance.Sound.Play("ChangeLevel");

        Scheduler.Invoke(this, delegate { GameManager.Instance.Level.AllowLevelAsyncActivation(); }, GameSettings.Instance.TimeShowLoading);
    }

    void Update()
    {
        // The icon turns by iconRotationSpeed degrees per frame, so the spin speed depends on the
        // frame rate.
        TransformHelper.SetEulerAngles(LoadingIcon, 0, 0, LoadingIcon.eulerAngles.z - iconRotationSpeed);

        if (GameManager.Instance.Level.LevelAsyncIsDone())
        {
            gameObject.SetActive(false);
            GameManager.Instance.Level.StartLevelAsync();
            GameManager.Instance.Level.LoadLevelAsync(LevelInfo.Park);

            GameManager.Instance.Level.AllowLevelAsyncActivation();

            if (ProgressManager.Instance.PlayerInfo.Lives == 1)
            {
                GameManager.Instance.Level.LoadFinalSceneAsync(LevelInfo.EndBad);
            }
        }
    }
}
