// The start: builds what Unity would load, then runs frames while it reads commands on standard input:
// click NAME, press BUTTON, axis NAME VALUE, wait SECONDS, state.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Set before booting, so whatever Debug writes during Boot and the first frames already reaches
// standard output.
Debug.Output = Console.Out;
GameWorld.Boot(Path.Combine(AppContext.BaseDirectory, "save"));
// One second of frames runs before any command is read, so the printed scene is the one reached
// after startup.
Engine.Run(1f);
Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}");

string line;
while ((line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so runs of spaces count as one and a blank line yields no parts
    // and is skipped.
    var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0) continue;
    switch (parts[0])
    {
        // Each when guard sends a command that lacks its arguments to the default branch, so a
        // bare "click" prints the incomplete-command line.
        case "click" when parts.Length > 1:
            // One frame runs before the click and one after, so whatever the button's handler
            // starts gets a frame before the next command is read.
            Engine.Step();
            // A missing object and an object without a Button both give null here and print the
            // same message.
            var button = GameObject.Find(parts[1])?.GetComponent<Button>();
            if (button == null) Console.WriteLine($"no button {parts[1]}");
            else button.OnPointerClick(new PointerEventData(null));
            Engine.Step();
            break;
        case "press" when parts.Length > 1:
            Input.PressButton(parts[1]);
            Engine.Step();
            break;
        // The last token is the value and every token between is the name, so "axis Mouse X 0.5"
        // sets "Mouse X" to 0.5; no frame runs, and the value stays held until it is set again.
        case "axis" when parts.Length > 2 && float.TryParse(parts[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
            Input.SetAxis(string.Join(' ', parts[1..^1]), value);
            break;
        case "wait" when parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
            Engine.Run(seconds);
            break;
        case "state":
            var player = GameManager.Instance.Player.GetPlayer();
            Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
            Console.WriteLine($"level: {GameManager.Instance.Level.CurrentLevel?.Level.ToString() ?? "none"}");
            Console.WriteLine($"player: {(player == null ? "none" : player.transform.position.ToString())}");
            Console.WriteLine($"lives: {ProgressManager.Instance.PlayerInfo.Lives}");
            Console.WriteLine($"inventory: {string.Join(", ", GameManager.Instance.Inventory.Items.Select(i => i.name))}");
            Console.WriteLine($"message: {GameObject.Find("EventMessage")?.GetComponent<Text>().text}");
            break;
        default:
            Console.WriteLine($"unknown or incomplete command: {line}");
            break;
    }
}
