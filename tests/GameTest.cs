/*
 * Base class for every test here. Each test gets a fresh temp folder, Normal difficulty, a new
 * game, cleared general progress and a booted world that has run for one second. Dispose collects
 * engine errors, resets the engine, deletes the folder and only then fails the test if any error
 * was logged. Static helpers drive input and UI: clicking, pressing buttons, taking items,
 * interacting and starting a game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Parallel runs are switched off for the assembly above because all tests share these singletons
/// and the engine.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(Folder);
        GameSettings.Instance.Difficulty = DifficultyType.Normal;
        ProgressManager.Instance.NewGame();
        ForgetGeneralProgress();
        GameWorld.Boot(Folder);
        Engine.Run(1f);
    }

    public virtual void Dispose()
    {
        // Errors are copied first and asserted last, so the reset and folder removal still happen
        // when the test fails here.
        var errors = Engine.Errors.ToList();
        Engine.Reset();
        Directory.Delete(Folder, true);
        Assert.Empty(errors);
    }

    /// <summary>
    /// Loads a fresh instance made through the non-public constructor, dropping jacks and completed
    /// games left by earlier tests.
    /// </summary>
    protected static void ForgetGeneralProgress() =>
        GeneralProgressManager.LoadProgress((GeneralProgressManager)Activator.CreateInstance(typeof(GeneralProgressManager), true));

    protected static GameManager Game => GameManager.Instance;
    protected static Player Player => Game.Player.GetPlayer();
    protected static PlayerProgress Progress => ProgressManager.Instance.PlayerInfo;

    protected static void Click(string name)
    {
        Engine.Step();
        var button = GameObject.Find(name).GetComponent<Button>();
        // Fires the click with an empty pointer event. The steps before and after let the UI
        // update before lookup and apply the click's effects.
        button.OnPointerClick(new PointerEventData(null));
        Engine.Step();
    }

    protected static void Press(string button)
    {
        Input.PressButton(button);
        Engine.Step();
    }

    protected static void Take(string item)
    {
        // After adding the item, waits half a second and presses Submit to dismiss the pickup
        // view.
        GameManager.Instance.Inventory.AddItem(new InventoryCell(GameWorld.Item(item)));
        Engine.Run(0.5f);
        Press("Submit");
    }

    protected static void Operate(Transform target)
    {
        TestScenes.StandBefore(target.position);
        Engine.Step();
        Press("Interact");
    }

    protected static string Message => GameObject.Find("EventMessage").GetComponent<Text>().text;

    protected static void StartNewGame(string difficulty = "Normal")
    {
        Click("NewGame");
        Click(difficulty);
        // Waits the loading screen time plus 4 s for the game to start.
        Engine.Run(GameSettings.Instance.TimeShowLoading + 4f);
    }
}
