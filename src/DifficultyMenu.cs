/*
 * Starts a new game at the difficulty the player picks. Start hooks each of the four buttons to
 * NewGame with its own DifficultyType. NewGame stores the difficulty in GameSettings, resets
 * progress, hints and inventory, hides this menu, shows the loading menu and begins loading the
 * Bedroom level at its Bedroom start point.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyMenu : MonoBehaviour
{
    public Button easy;
    public Button normal;
    public Button hard;
    public Button extreme;
    public GameObject loadingMenu;

    private void Start()
    {
        easy.onClick.AddListener(() => NewGame(DifficultyType.Easy));
        normal.onClick.AddListener(() => NewGame(DifficultyType.Normal));
        hard.onClick.AddListener(() => NewGame(DifficultyType.Hard));
        extreme.onClick.AddListener(() => NewGame(DifficultyType.Extreme));
    }

    private void NewGame(DifficultyType difficulty)
    {
        // The difficulty is stored before the progress, hint and inventory resets that follow it.
        GameSettings.Instance.Difficulty = difficulty;
        ProgressManager.Instance.NewGame();
        GameManager.Instance.Hint.Init();
        GameManager.Instance.Inventory.Clear();

        gameObject.SetActive(false);
        loadingMenu.SetActive(true);
        // The load is asynchronous, so the loading menu stays on screen until the level manager
        // finishes.
        GameManager.Instance.Level.LoadPlayerLevelAsync(new PlayerLevel(LevelInfo.Bedroom, PlayerStartPoint.Bedroom));
    }
}
