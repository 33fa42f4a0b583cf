/*
 * Base class for scene objects that react to an inventory item. Subclasses implement Operate and
 * set entries in usedList. Start loads usedList from saved progress keyed by the GameObject's name
 * and otherwise keeps the serialized array. It also ensures the array has at least one entry, so
 * usedList[0] is always valid. While the object is enabled, ON_HIGHLIGHT_ITEM naming this instance
 * starts a looping colour flash. OFF_HIGHLIGHT_ITEM stops the flash and restores the stored
 * material colour.
 */
using System.Collections;
using UnityEngine;

public abstract class InteractWithInventoryItem : MonoBehaviour
{
    private Renderer _renderer;
    private Shader _mobileXShader;
    private Color32 _realColor;
    private Coroutine _flashCoroutine;
    private bool _isQuitting;
    private bool _isFlashing;
    /// <summary>
    /// Static, so a single value sets the flash interval for every item.
    /// </summary>
    public static float flashSpeed = 0.15f;
    public bool flashingIn = true;
    public ItemData[] itemsToInteract;
    public bool[] usedList;
    public string messageHint;
    public int redCol;
    public int greenCol;
    public int blueCol;
    /// <summary>
    /// When set, the colour is never captured, flashed or restored.
    /// </summary>
    public bool notFlashing;

    public abstract bool Operate(InventoryCell cell);

    public virtual void Start()
    {
        ProgressInfo info = ProgressManager.Instance.GetInteractableObject(gameObject.name);
        usedList = info?.UsedList ?? usedList;
        if (usedList == null || usedList.Length == 0)
        {
            usedList = new bool[1];
        }
        _renderer = GetComponent<Renderer>();
        if (_renderer != null && !notFlashing)
        {
            // The colour is captured once here, before any flash can start. OffHighlightItem
            // writes it back.
            _realColor = _renderer.material.color;
        }
    }

    private void OnApplicationQuit()
    {
        _isQuitting = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening<InteractWithInventoryItem>(EventNames.Game.ON_HIGHLIGHT_ITEM, OnHighlightItem);
        EventManager.Instance.StartListening(EventNames.Game.OFF_HIGHLIGHT_ITEM, OffHighlightItem);

    }

    private void OnDisable()
    {
        if (!_isQuitting)
        {
            EventManager.Instance.StopListening<InteractWithInventoryItem>(EventNames.Game.ON_HIGHLIGHT_ITEM, OnHighlightItem);
            EventManager.Instance.StopListening(EventNames.Game.OFF_HIGHLIGHT_ITEM, OffHighlightItem);
        }
    }

    void OnHighlightItem(InteractWithInventoryItem item)
    {
        // Every item receives the event, but only the matching one flashes. _isFlashing prevents a
        // second coroutine from starting.
        if (this == item && _renderer != null && !_isFlashing && !notFlashing)
        {
            _flashCoroutine = StartCoroutine(FlashObject());
        }
    }

    void OffHighlightItem()
    {
        if (_renderer != null)
        {
            if (_isFlashing && _flashCoroutine != null)
            {
                StopCoroutine(_flashCoroutine);
                _isFlashing = false;
            }
            if (!notFlashing)
                _renderer.material.color = _realColor;
        }
    }

    IEnumerator FlashObject()
    {
        _isFlashing = true;
        while (true)
        {
            // Both blocks can run in one tick. At redCol 100, the first block flips direction and
            // the second adds 25 at once, so values run 225, 200 … 100, 125 … 250. At 250, one
            // tick holds the value while turning around. Green and blue stay fixed.
            yield return new WaitForSeconds(flashSpeed);
            if (flashingIn)
            {
                if (redCol <= 100)
                {
                    flashingIn = false;
                }
                else
                {
                    redCol -= 25;
                }
            }
            if (!flashingIn)
            {
                if (redCol >= 250)
                {
                    flashingIn = true;
                }
                else
                {
                    redCol += 25;
                }
            }
            _renderer.material.color = new Color32((byte)redCol, (byte)greenCol, (byte)blueCol, 255);
        }
    }
}
