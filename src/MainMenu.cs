/*
 * Wires the main menu: new game, quit, the four social links and a yes/no panel for starting over.
 * Starting a new game while a save exists asks for confirmation first. Confirming deletes the
 * save, refreshes the Continue button and swaps this menu for nextMenu. The Continue button is
 * enabled and gets its listener only while a save file exists; otherwise it is dimmed and made
 * non-interactable.
 */
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Button continueGame;
    public Button newGame;
    public Button quit;
    public Button facebook;
    public Button vk;
    public Button instagram;
    public Button youtube;
    public GameObject nextMenu;
    public GameObject newGameConfirm;
    public Button newGameYes;
    public Button newGameNo;

    void Start()
    {
        // Continue is not wired here; UpdateContinueButton adds its listener only when a save
        // exists.
        newGame.onClick.AddListener(NewGame);
        quit.onClick.AddListener(Quit);
        facebook.onClick.AddListener(OpenUrlFacebook);
        vk.onClick.AddListener(OpenUrlVk);
        instagram.onClick.AddListener(OpenUrlInstagram);
        youtube.onClick.AddListener(OpenUrlYoutube);

        newGameYes.onClick.AddListener(YesNewGame);
        newGameNo.onClick.AddListener(NoNewGame);

        UpdateContinueButton();

        newGameConfirm.SetActive(false);
    }

    void OnEnable()
    {
        // OnEnable runs each time the menu is shown, so the cursor is made visible on every return
        // to this menu, not just the first.
        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_MOUSE_CURSOR, true);
    }

    private void Continue()
    {
        SaveManager.Instance.Load();
    }

    private void NewGame()
    {
        // With no save there is nothing to overwrite, so the menu goes straight to nextMenu
        // without showing the confirmation panel.
        if (SaveManager.Instance.ExistsSaveFile())
        {
            newGameConfirm.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            nextMenu.SetActive(true);
        }
    }

    private void Quit()
    {
        Application.Quit();
    }

    private void YesNewGame()
    {
        SaveManager.Instance.Delete();
        newGameConfirm.SetActive(false);
        // The save was just deleted, so this refresh dims and disables Continue before the menu
        // hides.
        UpdateContinueButton();
        gameObject.SetActive(false);
        nextMenu.SetActive(true);
    }

    private void NoNewGame()
    {
        newGameConfirm.SetActive(false);
    }

    private void OpenUrlFacebook()
    {
        Application.OpenURL("https://facebook.example/game-page/");
    }

    private void OpenUrlVk()
    {
        Application.OpenURL("https://vk.example/game-page");
    }

    private void OpenUrlInstagram()
    {
        Application.OpenURL("https://instagram.example/game-page/");
    }

    private void OpenUrlYoutube()
    {
        Application.OpenURL("https://youtube.example/game-page");
    }

    private void UpdateContinueButton()
    {
        // ColorBlock is a struct, so this is a copy; the edits only take effect when it is
        // assigned back at the end.
        ColorBlock colorBlock = continueGame.colors;

        if (SaveManager.Instance.ExistsSaveFile())
        {
            continueGame.onClick.AddListener(Continue);
            colorBlock.normalColor = new Color32(255, 255, 255, 255);
            continueGame.interactable = true;
        }
        else
        {
            // Alpha 100 of 255 makes the disabled Continue button look faded.
            colorBlock.normalColor = new Color32(255, 255, 255, 100);
            continueGame.interactable = false;
        }

        continueGame.colors = colorBlock;
    }
}
