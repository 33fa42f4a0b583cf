/*
 * These tests check the single on-screen message text named "EventMessage". They cover timed
 * messages, a plain message that does not displace a timed one, big messages shown one line at a
 * time, hiding, a trigger volume that shows a phrase, and phrases taken from the current
 * localization language. Each test starts from a new game.
 */
using System.IO;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MessageTests : GameTest
{
    public MessageTests()
    {
        StartNewGame();
    }

    /// <summary>
    /// The object is looked up on every access, so each assertion reads the live Text component.
    /// </summary>
    static Text Shown => GameObject.Find("EventMessage").GetComponent<Text>();

    [Fact]
    public void J21_TimedMessageShowsThenHides()
    {
        MessageManager.Instance.ShowMessageWithDuration("Game/DoorLock", 1f);
        // The plain message sent right after the timed one does not replace it; the timed phrase
        // is still the text shown.
        MessageManager.Instance.ShowMessage("Hints/HintIHaveIt");
        Assert.Equal("The door is locked", Shown.text);
        Assert.True(Shown.enabled);

        // After 1.2 seconds, past the 1 second duration, the text is hidden and cleared to an
        // empty string.
        Engine.Run(1.2f);
        Assert.False(Shown.enabled);
        Assert.Equal("", Shown.text);
    }

    [Fact]
    public void J21_BigMessageShowsOneLineAtATime()
    {
        Game.Player.SetActive(false);
        MessageManager.Instance.ShowBigMessageWithDuration("Slides/SlideArmy", 0.5f);
        Engine.Step();
        // Each line stays for the 0.5 second duration: the first line shows at once, the second
        // after 0.5 seconds, and after 1.1 seconds in total the message is hidden.
        Assert.Equal("A soldier stands at the gate", Shown.text);
        Engine.Run(0.5f);
        Assert.Equal("He never lets anyone pass", Shown.text);
        Engine.Run(0.6f);
        Assert.False(Shown.enabled);
    }

    [Fact]
    public void J21_PlainMessageHidesAndTriggerMessageShows()
    {
        MessageManager.Instance.ShowMessage("Hints/HintIHaveIt");
        Assert.Equal("I already have it", Shown.text);
        MessageManager.Instance.HideMessage();
        Assert.False(Shown.enabled);

        // The 3-unit trigger box at (0, 1, 0) is expected to contain the new-game player, so
        // within 0.2 seconds its phrase is displayed.
        var trigger = GameWorld.Box("MessageTrigger", new Vector3(0, 1, 0), Vector3.one * 3);
        trigger.isTrigger = true;
        trigger.gameObject.AddComponent<TriggerMessage>().phraseName = "Game/CantUse";
        Engine.Run(0.2f);
        Assert.Equal("That does not work here", Shown.text);
    }

    [Fact]
    public void J21_MessagesComeInTheCurrentLanguage()
    {
        var folder = LeanLocalization.PhrasesFolder;
        // The phrases folder and current language are static. They are pointed at the test folder
        // holding a one-line Russian file and restored in finally, so a failed assertion cannot
        // leave later tests in another language.
        LeanLocalization.PhrasesFolder = Folder;
        File.WriteAllText(Path.Combine(Folder, "Russian.txt"), "Game/DoorLock = Дверь заперта\n");
        try
        {
            LeanLocalization.CurrentLanguage = "Russian";
            MessageManager.Instance.ShowMessage("Game/DoorLock");
            Assert.Equal("Дверь заперта", Shown.text);
        }
        finally
        {
            LeanLocalization.PhrasesFolder = folder;
            LeanLocalization.CurrentLanguage = "English";
        }
    }
}
