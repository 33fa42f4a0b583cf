/*
 * Drives the in-game HUD canvas: the paged inventory strip, the full-screen pickup card, the
 * crosshair and take-point, frost and blood overlays, and the lives row. It reacts to inventory
 * events and to named events from EventManager, subscribing in OnEnable and unsubscribing in
 * OnDisable. A pickup flows from Inventory.ItemAdded to a TAKE_ITEM event, then to a pickup card
 * that freezes time until skipped, then to AFTER_TAKE_ITEM, where DeleteItem may merge items.
 * Several private flags (isAnimate, isFreezing, itemViewSkipped and the visible* flags) link event
 * handlers to the coroutines and to the shared take-point.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public Transform inventory;
    public Transform mobileControl;
    public Transform eventMessage;

    public GameObject itemView;
    public Image itemImage;
    public Text itemMessage;
    public Button itemResumeButton;

    public Image[] lives;

    public GameObject centerPoint;
    public Image takePoint;
    public Sprite tabImage;

    /// <summary>
    /// Seconds of accumulated freezing before RemovingIce sends Player.DIES; it also scales how
    /// fast the frost spreads and recedes.
    /// </summary>
    public float deathTime = 42f;

    /// <summary>
    /// Flipped only when SwipePanel finishes, so it keeps the old state for the whole slide.
    /// </summary>
    public bool IsVisibleInventoryPanel { get; private set; }

    private InventoryButton inventoryButton;

    private Button topArrow;
    private Button leftArrow;
    private Button rightArrow;

    private Canvas canvas;

    private GameObject blood;
    private GameObject ice;
    private Material iceMaterial;
    private Sprite takePointImage;

    /// <summary>
    /// Page size and the step the arrows move itemOffset by.
    /// </summary>
    private readonly int itemsPerPage = 5;
    /// <summary>
    /// Index into the visible item list of the first item shown in the first cell.
    /// </summary>
    private int itemOffset;
    private bool isQuitting;
    private bool isFreezing;
    /// <summary>
    /// True while SwipePanel runs; further swipe requests are ignored until it clears.
    /// </summary>
    private bool isAnimate;
    /// <summary>
    /// Cleared when a pickup card opens; set by Skip or the resume button to end that card's wait
    /// loop.
    /// </summary>
    private bool itemViewSkipped;
    /// <summary>
    /// These five flags remember the last value each source sent, so repeated identical events
    /// don't toggle the take-point again.
    /// </summary>
    private bool visibleHand;
    private bool visibleHideButton;
    private bool visibleSaveButton;
    private bool visibleChangeButton;
    private bool visibleHighlightItemText;

    private readonly float timeShowLives = 5f;

    #region MonoBehaviour

    /// <summary>
    /// The inventory lambdas keep the cells in step with the inventory, and each addition is
    /// rebroadcast as TAKE_ITEM, which this class also handles to show the pickup card.
    /// </summary>
    private void Start()
    {
        canvas = GetComponent<Canvas>();

        GameManager.Instance.Inventory.ItemAdded += (_, args) =>
        {
            UpdateCells();
            EventManager.Instance.SendEvent(EventNames.Player.TAKE_ITEM, args.Item);
        };
        GameManager.Instance.Inventory.ItemRemoved += (_, __) => UpdateCells();

        topArrow = inventory.Find("InventoryPanel/TopArrow").GetComponent<Button>();
        leftArrow = inventory.Find("InventoryPanel/LeftArrow").GetComponent<Button>();
        rightArrow = inventory.Find("InventoryPanel/RightArrow").GetComponent<Button>();

        blood = transform.Find("Blood").gameObject;
        ice = transform.Find("Ice").gameObject;

        iceMaterial = ice.GetComponent<Image>().material;

        leftArrow.onClick.AddListener(ShowPrevInventoryCells);
        rightArrow.onClick.AddListener(ShowNextInventoryCells);

        itemResumeButton.onClick.AddListener(OnClickItemResumeButton);

        inventoryButton = topArrow.GetComponent<InventoryButton>();
        inventoryButton.onSwipe += InventoryButton_onSwipe;

        // A cutoff of 1 is the value RemovingIce treats as the fully thawed end point, so the
        // frost starts hidden.
        iceMaterial.SetFloat("_Cutoff", 1f);
        // The default take-point sprite is kept so SetVisibleTabButton can switch back from
        // tabImage.
        takePointImage = takePoint.sprite;
        UpdateCells();
    }

    private void InventoryButton_onSwipe()
    {
        if (!isAnimate)
        {
            StartCoroutine(SwipePanel());
        }
    }

    /// <summary>
    /// Slides the inventory and the event message together over 0.3 s of scaled time and turns the
    /// toggle arrow. Opening moves them up by 185 and 120 units; closing moves them down by the
    /// same amounts, because y is -1 when the panel is visible.
    /// </summary>
    private IEnumerator SwipePanel()
    {
        isAnimate = true;

        var time = 0f;
        const float maxTime = .3f;

        var y = IsVisibleInventoryPanel ? -1 : 1;

        var inventoryRectTransform = inventory.GetComponent<RectTransform>();
        var eventMessageRectTransform = eventMessage.GetComponent<RectTransform>();

        var iStartPos = inventoryRectTransform.anchoredPosition;
        var iEndPos = new Vector2(inventoryRectTransform.anchoredPosition.x,
            inventoryRectTransform.anchoredPosition.y + y * 185);

        var eStartPos = eventMessageRectTransform.anchoredPosition;
        var eEndPos = new Vector2(eventMessageRectTransform.anchoredPosition.x,
            eventMessageRectTransform.anchoredPosition.y + y * 120);

        GameManager.Instance.Audio.Play(IsVisibleInventoryPanel ? "InventoryClose" : "InventoryOpen", gameObject);

        EventManager.Instance.SendEvent(EventNames.UIEvents.VISIBLE_GAME_CURSOR, !IsVisibleInventoryPanel);
        // Closing clears the remembered visibility flags, so the next true event from any source
        // shows the take-point again instead of being ignored as a repeat.
        if (IsVisibleInventoryPanel)
        {
            ResetVisibleFlags();
        }

        while (time < maxTime)
        {
            inventoryRectTransform.anchoredPosition = Vector2.Lerp(iStartPos, iEndPos, time / maxTime);
            eventMessageRectTransform.anchoredPosition = Vector2.Lerp(eStartPos, eEndPos, time / maxTime);
            time += Time.deltaTime;
            yield return null;
        }

        // The loop stops before time reaches maxTime, so the end positions are set exactly here.
        inventoryRectTransform.anchoredPosition = iEndPos;
        eventMessageRectTransform.anchoredPosition = eEndPos;

        // Before the flag flips, the arrow is turned to 180 when opening and reset to 0 when
        // closing.
        inventoryButton.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, IsVisibleInventoryPanel ? 0 : 180);

        IsVisibleInventoryPanel = !IsVisibleInventoryPanel;
        isAnimate = false;
    }

    private void ResetVisibleFlags()
    {
        visibleHand = false;
        visibleHideButton = false;
        visibleChangeButton = false;
        visibleSaveButton = false;
        visibleHighlightItemText = false;
    }

    private void ShowPrevInventoryCells()
    {
        itemOffset -= itemsPerPage;
        UpdateCells();
        GameManager.Instance.Audio.Play("Scroll", leftArrow.gameObject);
    }

    private void ShowNextInventoryCells()
    {
        itemOffset += itemsPerPage;
        UpdateCells();
        GameManager.Instance.Audio.Play("Scroll", rightArrow.gameObject);
    }

    /// <summary>
    /// Fills the cells, sorted by object name, from the items not flagged notShowInInventory,
    /// starting at itemOffset, and sets the arrow states. Example: with 12 visible items, 5 cells
    /// and offset 10, the first two cells get items 10 and 11 and the rest get null. The left arrow
    /// is enabled because 10 &gt; 0, and the right arrow is disabled because 12 - 10 is not greater
    /// than 5.
    /// </summary>
    private void UpdateCells()
    {
        var visibleItems = GameManager.Instance.Inventory.Items.Where(x => !x.notShowInInventory).ToList();
        var itemHandlers = inventory.GetComponentsInChildren<ItemDragAndDropHandler>().OrderBy(x => x.name).ToList();

        // If removing an item leaves the offset pointing just past the end, for example 10 items
        // at offset 10, the view steps back one page to offset 5.
        if (itemOffset > 0 && itemOffset == visibleItems.Count)
        {
            itemOffset -= itemsPerPage;
        }

        // When every visible item fits in the cells, the offset is ignored and the list is shown
        // from its start.
        var inventoryItems = visibleItems.Count > itemHandlers.Count ? visibleItems.Skip(itemOffset).ToList() : visibleItems;
        
        for (var i = 0; i < itemHandlers.Count; i++)
        {
            var item = inventoryItems.Count > i ? inventoryItems[i] : null;
            itemHandlers[i].SetInventoryItem(item);
        }

        leftArrow.interactable = itemOffset > 0;
        rightArrow.interactable = visibleItems.Count - itemOffset > itemHandlers.Count;
    }

    private void OnApplicationQuit()
    {
        isQuitting = true;
    }

    private void OnEnable()
    {
        Debug.Log("HUD подписка на события");
        EventManager.Instance.StartListening<bool>(EventNames.Player.ACTIVE, IsPlayerActive);
        EventManager.Instance.StartListening<InventoryCell>(EventNames.Player.TAKE_ITEM, ItemAdded);
        EventManager.Instance.StartListening<ItemSnapshot>(EventNames.Player.TAKE_HIDDEN_ITEM, HiddenItemAdded);
        EventManager.Instance.StartListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, DeleteItem);
        EventManager.Instance.StartListening<bool>(EventNames.Player.FREEZING, IsFreezing);
        EventManager.Instance.StartListening(EventNames.Player.TENT_ATTACK, TentAttack);
        EventManager.Instance.StartListening(EventNames.Player.DIES, HideBloodAndIce);
        EventManager.Instance.StartListening(EventNames.UIEvents.HIDE_INVENTORY_PANEL, InventoryButton_onSwipe);
        EventManager.Instance.StartListening(EventNames.UIEvents.SHOW_LIVES, ShowLive);
        EventManager.Instance.StartListening(EventNames.UIEvents.UPDATE_INVENTORY, UpdateCells);
        EventManager.Instance.StartListening<EndingType>(EventNames.Game.VICTORY, HUDIsVictory);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_HAND_BUTTON, SetVisibleHand);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_HIDE_BUTTON, SetVisibleHideButton);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_CHANGE_LEVEL_BUTTON, SetVisibleChangeLevelButton);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_SAVE_BUTTON, SetVisibleSaveButton);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_CENTER_POINT, SetActiveCenterPoint);
        EventManager.Instance.StartListening<bool>(EventNames.UIEvents.VISIBLE_TAB_BUTTON, SetVisibleTabButton);
        EventManager.Instance.StartListening(EventNames.Game.SKIP, Skip);
        EventManager.Instance.StartListening<InteractWithInventoryItem>(EventNames.Game.ON_HIGHLIGHT_ITEM, OnHighlightItemResume);
        EventManager.Instance.StartListening(EventNames.Game.OFF_HIGHLIGHT_ITEM, OffHighlightItemResume);
    }

    /// <summary>
    /// Unsubscribing is skipped once OnApplicationQuit has set isQuitting.
    /// </summary>
    private void OnDisable()
    {
        if (!isQuitting)
        {
            Debug.Log("HUD отписка от событий");
            EventManager.Instance.StopListening<bool>(EventNames.Player.ACTIVE, IsPlayerActive);
            EventManager.Instance.StopListening<InventoryCell>(EventNames.Player.TAKE_ITEM, ItemAdded);
            EventManager.Instance.StopListening<ItemSnapshot>(EventNames.Player.TAKE_HIDDEN_ITEM, HiddenItemAdded);
            EventManager.Instance.StopListening<InventoryCell>(EventNames.Game.AFTER_TAKE_ITEM, DeleteItem);
            EventManager.Instance.StopListening<bool>(EventNames.Player.FREEZING, IsFreezing);
            EventManager.Instance.StopListening(EventNames.Player.TENT_ATTACK, TentAttack);
            EventManager.Instance.StopListening(EventNames.Player.DIES, HideBloodAndIce);
            EventManager.Instance.StopListening(EventNames.UIEvents.HIDE_INVENTORY_PANEL, InventoryButton_onSwipe);
            EventManager.Instance.StopListening(EventNames.UIEvents.SHOW_LIVES, ShowLive);
            EventManager.Instance.StopListening(EventNames.UIEvents.UPDATE_INVENTORY, UpdateCells);
            EventManager.Instance.StopListening<EndingType>(EventNames.Game.VICTORY, HUDIsVictory);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_HAND_BUTTON, SetVisibleHand);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_HIDE_BUTTON, SetVisibleHideButton);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_CHANGE_LEVEL_BUTTON, SetVisibleChangeLevelButton);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_SAVE_BUTTON, SetVisibleSaveButton);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_CENTER_POINT, SetActiveCenterPoint);
            EventManager.Instance.StopListening<bool>(EventNames.UIEvents.VISIBLE_TAB_BUTTON, SetVisibleTabButton);
            EventManager.Instance.StopListening(EventNames.Game.SKIP, Skip);
            EventManager.Instance.StopListening<InteractWithInventoryItem>(EventNames.Game.ON_HIGHLIGHT_ITEM, OnHighlightItemResume);
            EventManager.Instance.StopListening(EventNames.Game.OFF_HIGHLIGHT_ITEM, OffHighlightItemResume);
        }
    }

    #endregion MonoBehaviour

    #region Actions

    /// <summary>
    /// Shows or hides the whole HUD canvas; hiding also asks for the take-point to be hidden.
    /// </summary>
    private void IsPlayerActive(bool req)
    {
        canvas.enabled = req;
        if (!req)
        {
            SetVisibleCenterPoint(false);
        }
    }

    private void ItemAdded(InventoryCell item)
    {
        StartCoroutine(AddNewItemToInventory(item));
    }

    /// <summary>
    /// This setter and the next three only act on a change of their own flag, then forward the new
    /// value to SetVisibleCenterPoint.
    /// </summary>
    private void SetVisibleHand(bool is_visible)
    {
        if (visibleHand == is_visible)
        {
            return;
        }

        visibleHand = is_visible;
        SetVisibleCenterPoint(is_visible);
    }

    private void SetVisibleHideButton(bool is_visible)
    {
        if (visibleHideButton == is_visible)
        {
            return;
        }

        visibleHideButton = is_visible;
        SetVisibleCenterPoint(is_visible);
    }

    private void SetVisibleChangeLevelButton(bool is_visible)
    {
        if (visibleChangeButton == is_visible)
        {
            return;
        }

        visibleChangeButton = is_visible;
        SetVisibleCenterPoint(is_visible);
    }

    private void SetVisibleSaveButton(bool is_visible)
    {
        if (visibleSaveButton == is_visible)
        {
            return;
        }

        visibleSaveButton = is_visible;
        SetVisibleCenterPoint(is_visible);
    }

    /// <summary>
    /// Highlight on and off share one flag, so only the first highlight and the first un-highlight
    /// reach the take-point.
    /// </summary>
    private void OnHighlightItemResume(InteractWithInventoryItem item)
    {
        if (visibleHighlightItemText)
        {
            return;
        }

        visibleHighlightItemText = true;
        SetVisibleCenterPoint(visibleHighlightItemText);
    }

    private void OffHighlightItemResume()
    {
        if (!visibleHighlightItemText)
        {
            return;
        }

        visibleHighlightItemText = false;
        SetVisibleCenterPoint(visibleHighlightItemText);
    }
    
    private void SetVisibleTabButton(bool isVisible)
    {
        takePoint.sprite = isVisible ? tabImage : takePointImage;
        SetVisibleCenterPoint(isVisible);
    }

    /// <summary>
    /// Does nothing if the take-point is already in the requested state. The take-point image is
    /// drawn only while TrainingOff is false, and its object becomes active only if requested while
    /// the system cursor is hidden. The crosshair is always set to the opposite of the take-point's
    /// active state.
    /// </summary>
    private void SetVisibleCenterPoint(bool isVisible)
    {
        if (takePoint.gameObject.activeSelf == isVisible)
        {
            return;
        }

        takePoint.enabled = !ProgressManager.Instance.PlayerInfo.TrainingOff;
        takePoint.gameObject.SetActive(isVisible && !Cursor.visible);
        centerPoint.SetActive(!takePoint.gameObject.activeSelf);
    }

    /// <summary>
    /// A crosshair request cannot turn the crosshair on while the take-point is active.
    /// </summary>
    private void SetActiveCenterPoint(bool isActive)
    {
        if (centerPoint.activeSelf == isActive)
        {
            return;
        }

        centerPoint.SetActive(isActive && !takePoint.gameObject.activeSelf);
    }

    private void Skip()
    {
        if (!itemViewSkipped)
        {
            itemViewSkipped = true;
        }
    }

    /// <summary>
    /// Shows the pickup card for an inventory item and pauses audio and game time until
    /// itemViewSkipped is set. Then it restores everything and sends AFTER_TAKE_ITEM, which
    /// DeleteItem handles.
    /// </summary>
    private IEnumerator AddNewItemToInventory(InventoryCell item)
    {
        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, true);
        var eventMessageText = eventMessage.GetComponent<Text>();
        inventory.gameObject.SetActive(false);
        eventMessageText.enabled = false;
        itemView.SetActive(true);

        itemImage.sprite = item.image;
        itemMessage.text = MessageManager.Instance.GetMessageByPhraseName(item.messageOnPickup);

        AudioListener.pause = true;
        itemViewSkipped = false;

        // WaitForSeconds uses scaled time, so this wait must come before timeScale is set to 0, or
        // it would never end.
        yield return new WaitForSeconds(.3f);
        Time.timeScale = 0f;

        // A null yield still resumes each frame while timeScale is 0, so Skip or the resume button
        // can end the pause.
        while (!itemViewSkipped)
        {
            yield return null;
        }

        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, false);
        inventory.gameObject.SetActive(true);
        eventMessageText.enabled = true;
        itemView.SetActive(false);
        // The game returns to GameManager's default time scale, not to whatever scale was in
        // effect before the pause.
        Time.timeScale = GameManager.Instance.defaultTimeScale;
        AudioListener.pause = false;
        
        EventManager.Instance.SendEvent(EventNames.Game.AFTER_TAKE_ITEM, item);
    }

    private void HiddenItemAdded(ItemSnapshot item)
    {
        StartCoroutine(AddHiddenItemToInventory(item));
    }

    /// <summary>
    /// Same pause flow as AddNewItemToInventory, but messageOnPickup is shown as given, not looked
    /// up by phrase name, and no AFTER_TAKE_ITEM is sent.
    /// </summary>
    private IEnumerator AddHiddenItemToInventory (ItemSnapshot item)
    {
        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, true);
        var eventMessageText = eventMessage.GetComponent<Text>();
        inventory.gameObject.SetActive(false);
        eventMessageText.enabled = false;
        itemView.SetActive(true);
        
        itemImage.sprite = item.image;
        itemMessage.text = item.messageOnPickup;

        AudioListener.pause = true;
        itemViewSkipped = false;

        yield return new WaitForSeconds(.3f);
        Time.timeScale = 0f;

        while (!itemViewSkipped)
        {
            yield return null;
        }

        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, false);
        inventory.gameObject.SetActive(true);
        eventMessageText.enabled = true;
        itemView.SetActive(false);
        Time.timeScale = GameManager.Instance.defaultTimeScale;
        AudioListener.pause = false;

        // When AllJacks is true, the bonus item is shown next through the same event. Excluding
        // the bonus item itself stops it from queuing another copy of itself.
        if (GeneralProgressManager.Instance.AllJacks && item.name != "HiddenObjectBonus")
        {
            var bonusJack = new ItemSnapshot(GameManager.Instance.Inventory.allInventory.First(x => x.name == "HiddenObjectBonus"));
            bonusJack.messageOnPickup = MessageManager.Instance.GetMessageByPhraseName(bonusJack.messageOnPickup);
            EventManager.Instance.SendEvent(EventNames.Player.TAKE_HIDDEN_ITEM, bonusJack);
        }
    }

    private void OnClickItemResumeButton()
    {
        itemViewSkipped = true;
    }

    /// <summary>
    /// Runs after each pickup card. If the item just taken is Meat or SleepingPills and the other
    /// one is already in the inventory, both are removed and a new MeatWithPills cell is added.
    /// Otherwise nothing changes.
    /// </summary>
    private void DeleteItem(InventoryCell item)
    {
        if (item.name != "Meat" && item.name != "SleepingPills")
        {
            return;
        }

        var secondItemName = item.name == "Meat" ? "SleepingPills" : "Meat";
        var secondItem = GameManager.Instance.Inventory.Items.FirstOrDefault(x => x.name == secondItemName);

        if (secondItem == null)
        {
            return;
        }

        GameManager.Instance.Inventory.RemoveItem(item);
        GameManager.Instance.Inventory.RemoveItem(secondItem);
        var meatWithPills = GameManager.Instance.Inventory.allInventory.First(x => x.name == "MeatWithPills");
        GameManager.Instance.Inventory.AddItem(new InventoryCell(meatWithPills));
    }

    /// <summary>
    /// The frost coroutine starts only when the ice overlay was hidden. While it runs, later calls
    /// just switch isFreezing, which makes the running coroutine spread or recede the frost.
    /// </summary>
    private void IsFreezing(bool req)
    {
        var oldIsFreezing = !ice.activeSelf;
        isFreezing = req;
        ice.SetActive(true);
        if (oldIsFreezing)
        {
            StartCoroutine(RemovingIce());
        }
    }

    /// <summary>
    /// Moves the ice material's cutoff each frame while timeScale is exactly 1, so a pickup pause
    /// stops it. While freezing, timeFlow builds up and cutoff = 1 - 0.77 * timeFlow / deathTime;
    /// with deathTime 42, 21 s gives 0.615, and the lowest value is 0.23. While not freezing,
    /// cutoff rises by a fixed step until it reaches 1, then the ice hides. If timeFlow reaches
    /// deathTime, Player.DIES is sent.
    /// </summary>
    private IEnumerator RemovingIce()
    {
        // Taken from the first frame only, so the thaw step stays fixed. For example, a 0.02 s
        // first frame gives 0.02 / 42, about 0.00048, times 3 is about 0.0014 cutoff per frame.
        var deltaTime = Time.deltaTime / deathTime;
        var timeFlow = 0f;
        var oldCutOff = 1f;
        var cutoff = oldCutOff;

        while (timeFlow <= deathTime)
        {
            if (Time.timeScale == 1f)
            {
                if (isFreezing)
                {
                    timeFlow += Time.deltaTime;
                    // Cutoff comes from timeFlow, which is never reduced, so freezing again after
                    // a partial thaw jumps back to the frost level already reached.
                    cutoff = oldCutOff - 0.77f * timeFlow / deathTime;
                }
                else
                {
                    cutoff += deltaTime * 3;
                }

                iceMaterial.SetFloat("_Cutoff", cutoff);
                if (!isFreezing && cutoff >= oldCutOff)
                {
                    ice.SetActive(false);
                    break;
                }
            }

            yield return null;
        }

        if (timeFlow >= deathTime)
        {
            EventManager.Instance.SendEvent(EventNames.Player.DIES);
        }
        // The hint is marked done on both the thaw exit and the death exit.
        GameManager.Instance.Hint.Done("EscapeFromFreezing");
    }

    /// <summary>
    /// Picks the blood overlay from the remaining TentLives: 4 uses blood1, 3 or 2 use blood2, 1
    /// uses blood3, and 0 uses blood4. Any other count leaves the sprite null.
    /// </summary>
    private void TentAttack()
    {
        blood.SetActive(true);
        var centerBlood = blood.GetComponent<BloodScreen>();
        var bloodImage = blood.GetComponent<Image>();

        Sprite bloodSprite = null;
        switch (ProgressManager.Instance.PlayerInfo.TentLives)
        {
            case 4:
                bloodSprite = centerBlood.blood1;
                break;
            case 2:
            case 3:
                bloodSprite = centerBlood.blood2;
                break;
            case 1:
                bloodSprite = centerBlood.blood3;
                break;
            case 0:
                bloodSprite = centerBlood.blood4;
                break;
        }

        bloodImage.sprite = bloodSprite;
    }

    /// <summary>
    /// Resets both overlays to their start state, including the cutoff of 1 set in Start.
    /// </summary>
    private void HideBloodAndIce()
    {
        blood.SetActive(false);
        ice.SetActive(false);
        iceMaterial.SetFloat("_Cutoff", 1f);
    }

    private void HUDIsVictory(EndingType endingType)
    {
        blood.SetActive(false);
    }

    /// <summary>
    /// Each image's number comes from its object name with "Life" removed. Images numbered above
    /// the current Lives are hidden. For example, with Lives 2, Life1 and Life2 are shown and Life3
    /// is hidden. A fade-out then starts.
    /// </summary>
    private void ShowLive()
    {
        var live = ProgressManager.Instance.PlayerInfo.Lives;
        foreach (var t in lives)
        {
            if (System.Convert.ToInt16(t.gameObject.name.Replace("Life", "")) > live)
            {
                t.gameObject.SetActive(false);
            }
            else
            {
                t.gameObject.SetActive(true);
            }
        }
        StartCoroutine(FadeLives());
    }

    /// <summary>
    /// After timeShowLives seconds, fades the shown images to transparent over 1 s. It uses the
    /// colour of the first shown image for all of them.
    /// </summary>
    private IEnumerator FadeLives()
    {
        yield return new WaitForSeconds(timeShowLives);
        var activeImages = lives.Where(x => x.gameObject.activeSelf).ToArray();
        var oldColor = activeImages.First().color;

        var maxTime = 1f;
        var currentTime = 0f;
        while (currentTime < maxTime)
        {
            currentTime += Time.deltaTime;
            var value = oldColor.a - oldColor.a * currentTime / maxTime;
            foreach (var image in activeImages)
            {
                image.color = new Color(oldColor.r, oldColor.g, oldColor.b, value);
            }
            yield return null;
        }

        // Images are hidden with their original alpha restored, so the next ShowLive shows them
        // fully opaque.
        foreach (var image in activeImages)
        {
            image.gameObject.SetActive(false);
            image.color = new Color(oldColor.r, oldColor.g, oldColor.b, oldColor.a);
        }
    }

    #endregion Actions
}
