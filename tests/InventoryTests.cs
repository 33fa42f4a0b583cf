/*
 * Tests picking up, viewing, paging, using and combining inventory items, jacks counted in general
 * progress, and the highlighting of looked-at objects. The constructor starts a game and
 * subscribes Record to the after-take event. afterTake thus lists items in the order their pickup
 * was confirmed. Dispose unsubscribes before the base cleanup so the handler does not outlive its
 * test. Cells reads the visible slots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : GameTest
{
    readonly List<string> afterTake = new List<string>();

    public InventoryTests()
    {
        StartNewGame();
        EventManager.Instance.StartListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, Record);
    }

    void Record(InventoryCell cell) => afterTake.Add(cell.name);

    public override void Dispose()
    {
        EventManager.Instance.StopListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, Record);
        base.Dispose();
    }

    /// <summary>
    /// Each slot's item name, or null for an empty slot, ordered by the slots' object names.
    /// </summary>
    static string[] Cells() =>
        Object.FindObjectsOfType<ItemDragAndDropHandler>().OrderBy(c => c.name).Select(c => c.InventoryItem?.name).ToArray();

    [Fact]
    public void J9_PickedItemJoinsInventoryAndItsViewShowsUntilSkipped()
    {
        var key = GameObject.Find("KeyChildRoom");
        Operate(key.transform);
        Engine.Run(0.5f);

        Assert.Equal(new[] { "KeyChildRoom" }, Game.Inventory.Items.Select(i => i.name));
        Assert.False(key.activeSelf);
        Assert.True(ProgressManager.Instance.GetInventoryObject("KeyChildRoom").Taken);
        Assert.NotNull(GameObject.Find("ItemView"));
        Assert.Equal("I found a small key from the child room", GameObject.Find("ItemMessage").GetComponent<Text>().text);
        // The item view pauses time, and the after-take event has not fired yet; it fires only
        // when Submit dismisses the view.
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(afterTake);

        Press("Submit");
        Assert.Null(GameObject.Find("ItemView"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "KeyChildRoom" }, afterTake);
        Assert.Equal("KeyChildRoom", Cells()[0]);
    }

    [Fact]
    public void J9_ReusableItemAlreadyHeldSaysSo()
    {
        // One flashlight is already held. Operating a second one adds nothing, leaves it in the
        // world and shows a message.
        Take("Flashlight");
        var lamp = GameWorld.Box("FlashlightOnShelf", new Vector3(3, 1.3f, 0), new Vector3(0.3f, 0.3f, 0.3f)).gameObject.AddComponent<InventoryItem>();
        lamp.item = GameWorld.Item("Flashlight");
        Operate(lamp.transform);

        Assert.Single(Game.Inventory.Items);
        Assert.True(lamp.gameObject.activeSelf);
        Assert.Equal("I already have it", Message);
    }

    [Fact]
    public void J9_JacksCountInGeneralProgressAndTheThirteenthBringsTheBonus()
    {
        // Twelve jacks already held make this one the thirteenth.
        for (int i = 1; i <= 12; i++) GeneralProgressManager.Instance.AddJack("Jack" + i);
        var data = ScriptableObject.CreateInstance<ItemData>();
        data.messageOnPickup = "Items/Jack";
        var jack = GameWorld.Box("Jack13", new Vector3(3, 1.3f, 0), new Vector3(0.3f, 0.3f, 0.3f)).gameObject.AddComponent<Jack>();
        jack.item = data;
        Operate(jack.transform);
        Engine.Run(0.5f);
        Assert.False(jack.gameObject.activeSelf);
        Assert.Equal(13, GeneralProgressManager.Instance.CountJacks());
        Assert.Equal("I found a jack: 13 of 13", GameObject.Find("ItemMessage").GetComponent<Text>().text);

        // Dismissing the thirteenth jack's view opens a second view for the golden jack. Jacks
        // never enter the inventory.
        Press("Submit");
        Engine.Run(0.5f);
        Assert.Equal("I found the golden jack", GameObject.Find("ItemMessage").GetComponent<Text>().text);
        Press("Submit");
        Assert.Null(GameObject.Find("ItemView"));
        Assert.Empty(Game.Inventory.Items);
    }

    [Fact]
    public void J10_PagesOfFiveWithArrows()
    {
        // Seven items fill the five slots of page one and spill two onto page two, padded with
        // empty slots.
        var names = GameWorld.Items.Take(7).ToArray();
        foreach (var name in names) Take(name);
        Assert.Equal(names.Take(5), Cells());
        // On the first page only the right arrow is usable; on the last page only the left.
        Assert.False(GameObject.Find("LeftArrow").GetComponent<Button>().interactable);
        Assert.True(GameObject.Find("RightArrow").GetComponent<Button>().interactable);

        Click("RightArrow");
        Assert.Equal(new[] { names[5], names[6], null, null, null }, Cells());
        Assert.True(GameObject.Find("LeftArrow").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("RightArrow").GetComponent<Button>().interactable);

        Click("LeftArrow");
        Assert.Equal(names.Take(5), Cells());
    }

    [Fact]
    public void J10_InventorySlidesWithItsButtonOrKey()
    {
        var hud = Object.FindObjectOfType<HUD>();
        var panel = GameObject.Find("Inventory").GetComponent<RectTransform>();

        Press("Inventory");
        Engine.Run(0.5f);
        Assert.True(hud.IsVisibleInventoryPanel);
        // The opened panel sits at y = 185 and the closed one at 0, both checked to two decimals.
        Assert.Equal(185f, panel.anchoredPosition.y, 2);

        Click("TopArrow");
        Engine.Run(0.5f);
        Assert.False(hud.IsVisibleInventoryPanel);
        Assert.Equal(0f, panel.anchoredPosition.y, 2);
    }

    [Fact]
    public void J10_RightItemOperatesObjectAndWrongOneCannotBeUsed()
    {
        Take("Ticket");
        Take("KeyChildRoom");
        TestScenes.StandBefore(GameObject.Find("BedroomDoor").transform.position);
        Engine.Step();

        // The ticket fails at the door with a message and nothing is used; the 3 s wait runs
        // before the key is tried.
        TestScenes.DropOnScreenCenter("Ticket");
        Assert.Equal("That does not work here", Message);
        Assert.Equal(2, Game.Inventory.Items.Count);
        Engine.Run(3f);

        TestScenes.DropOnScreenCenter("KeyChildRoom");
        Assert.False(Object.FindObjectOfType<CutsceneDoor>().Locked);
        // One use is recorded for the door, and only the key leaves the inventory.
        Assert.Equal(new[] { true }, ProgressManager.Instance.GetInteractableObject("BedroomDoor").UsedList);
        Assert.Equal(new[] { "Ticket" }, Game.Inventory.Items.Select(i => i.name));
        Assert.Equal("I used a small key from the child room", Message);
    }

    [Fact]
    public void J10_MeatAndSleepingPillsBecomeMeatWithPills()
    {
        Take("Meat");
        Take("SleepingPills");
        Engine.Run(0.5f);
        // A further Submit after both pickups leaves only MeatWithPills in the inventory.
        Press("Submit");

        Assert.Equal(new[] { "MeatWithPills" }, Game.Inventory.Items.Select(i => i.name));
    }

    [Fact]
    public void J10_ObjectFlashesWhileLookedAtAndShowsItsHint()
    {
        var vent = GameWorld.Box("Vent", new Vector3(3, 1.3f, 0), new Vector3(1, 1, 0.2f)).gameObject;
        vent.AddComponent<MeshRenderer>();
        var interact = vent.AddComponent<Ventilation>();
        interact.messageHint = "Hints/HintCodeLock";
        // One step runs first so the colour is read before any highlight.
        Engine.Step();
        var color = vent.GetComponent<Renderer>().material.color;
        TestScenes.StandBefore(vent.transform.position);

        Engine.Run(0.5f);
        // Looking at the vent changes its colour and shows its hint text; turning away restores
        // the first colour.
        Assert.NotEqual(color, vent.GetComponent<Renderer>().material.color);
        Assert.Equal("I need a code to open this", Message);

        Player.transform.eulerAngles = new Vector3(0, 180, 0);
        Engine.Step();
        Assert.Equal(color, vent.GetComponent<Renderer>().material.color);
    }
}
