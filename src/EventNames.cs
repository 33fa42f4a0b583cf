/// <summary>
/// Holds the string keys that are used to subscribe to and raise events through EventManager,
/// grouped into game, player and UI sets. EventNames exposes one shared instance of each group, so
/// callers write EventNames.Game.AFTER_TAKE_ITEM and listeners and senders agree on the same
/// string. The keys are readonly instance fields rather than constants, so they are read through
/// those instances. Two events match only when their strings are equal, so two fields with the same
/// text would share one event.
/// </summary>
public static class EventNames
{
    /// <summary>
    /// These fields are static but not readonly, so the group instances can be reassigned; the
    /// readonly fields inside each group cannot.
    /// </summary>
    public static PlayerEventNames Player = new PlayerEventNames();
    public static UIEventNames UIEvents = new UIEventNames();
    public static GameEventNames Game = new GameEventNames();
}

public class GameEventNames
{
    /// <summary>
    /// nameof yields the field's own name, so every value in this group equals its identifier:
    /// UPDATE_QUALITY is "UPDATE_QUALITY". Renaming a field here changes its event key as well.
    /// </summary>
    public readonly string UPDATE_QUALITY = nameof(UPDATE_QUALITY);
    public readonly string ACTIVATE_BEDROOM = nameof(ACTIVATE_BEDROOM);
    public readonly string WAKE_UP_AFTER_DEAD = nameof(WAKE_UP_AFTER_DEAD);
    public readonly string POSSIBLE_SHELTER = nameof(POSSIBLE_SHELTER);
    public readonly string NEXT_LEVEL = nameof(NEXT_LEVEL);
    public readonly string CHANGE_LEVEL = nameof(CHANGE_LEVEL);
    public readonly string HIT = nameof(HIT);
    public readonly string AFTER_TAKE_ITEM = nameof(AFTER_TAKE_ITEM);
    public readonly string ON_HIGHLIGHT_ITEM = nameof(ON_HIGHLIGHT_ITEM);
    public readonly string OFF_HIGHLIGHT_ITEM = nameof(OFF_HIGHLIGHT_ITEM);
    public readonly string ON_HIGHLIGHT_INVENTORY_ITEM = nameof(ON_HIGHLIGHT_INVENTORY_ITEM);
    public readonly string OFF_HIGHLIGHT_INVENTORY_ITEM = nameof(OFF_HIGHLIGHT_INVENTORY_ITEM);
    public readonly string START_FINAL_BATTLE = nameof(START_FINAL_BATTLE);
    public readonly string START_FINAL_SCENE = nameof(START_FINAL_SCENE);
    public readonly string GAME_OVER = nameof(GAME_OVER);
    public readonly string VICTORY = nameof(VICTORY);
    public readonly string PARK_REALTIME_LIGHT = nameof(PARK_REALTIME_LIGHT);
    public readonly string CHANGE_TIME_ON_CLOCK = nameof(CHANGE_TIME_ON_CLOCK);
    public readonly string CHANGE_ACTIVE_ENEMY = nameof(CHANGE_ACTIVE_ENEMY);
    public readonly string SAVE_POINT = nameof(SAVE_POINT);
    public readonly string SKIP = nameof(SKIP);
    public readonly string UPDATE_POST_PROCESS = nameof(UPDATE_POST_PROCESS);
}

public class PlayerEventNames
{
    /// <summary>
    /// Player keys carry a PLAYER_ prefix in their text although the field names lack it, so ACTIVE
    /// is "PLAYER_ACTIVE".
    /// </summary>
    public readonly string ACTIVE = "PLAYER_ACTIVE";
    public readonly string MOVEMENT = "PLAYER_MOVEMENT";
    public readonly string ROTATION = "PLAYER_ROTATION";
    public readonly string INTERACT = "PLAYER_INTERACT";
    public readonly string SIT_DOWN = "PLAYER_SIT_DOWN";
    public readonly string TRY_STAND_UP = "PLAYER_TRY_STAND_UP";
    public readonly string STAND_UP = "PLAYER_STAND_UP";
    public readonly string HIDING = "PLAYER_HIDING";
    public readonly string UNHIDING = "PLAYER_UNHIDING";
    public readonly string DIES = "PLAYER_DIES";
    /// <summary>
    /// The two flashlight keys have no PLAYER_ prefix; their text matches the field name.
    /// </summary>
    public readonly string FLASHLIGHT_ON = "FLASHLIGHT_ON";
    public readonly string FLASHLIGHT_OFF = "FLASHLIGHT_OFF";
    public readonly string TAKE_ITEM = "PLAYER_TAKE_ITEM";
    public readonly string TAKE_HIDDEN_ITEM = "PLAYER_TAKE_HIDDEN_ITEM";
    public readonly string LOCK_CONTROL = "PLAYER_LOCK_CONTROL";
    public readonly string TENT_ATTACK = "PLAYER_TENT_ATTACK";
    public readonly string FREEZING = "PLAYER_FREEZING";
    public readonly string RESPAWN = "PLAYER_RESPAWN";
}

public class UIEventNames
{
    /// <summary>
    /// Each UI key's text is written out to match its field name. Unlike nameof, renaming a field
    /// later would not change its key.
    /// </summary>
    public readonly string VISIBLE_HAND_BUTTON = "VISIBLE_HAND_BUTTON";
    public readonly string VISIBLE_HIDE_BUTTON = "VISIBLE_HIDE_BUTTON";
    public readonly string VISIBLE_INVENTORY_PANEL = "VISIBLE_INVENTORY_PANEL";
    public readonly string HIDE_INVENTORY_PANEL = "HIDE_INVENTORY_PANEL";
    public readonly string VISIBLE_CHANGE_LEVEL_BUTTON = "VISIBLE_CHANGE_LEVEL_BUTTON";
    public readonly string VISIBLE_SAVE_BUTTON = "VISIBLE_SAVE_BUTTON";
    public readonly string VISIBLE_MOUSE_CURSOR = "VISIBLE_MOUSE_CURSOR";
    public readonly string VISIBLE_GAME_CURSOR = "VISIBLE_GAME_CURSOR";
    public readonly string VISIBLE_CENTER_POINT = "VISIBLE_CENTER_POINT";
    public readonly string VISIBLE_TAB_BUTTON = "VISIBLE_TAB_BUTTON";
    public readonly string UPDATE_SITDOWN_BUTTON = "UPDATE_SITDOWN_BUTTON";

    /// <summary>
    /// SHOW_MESSAGE_WITH_DURATION and SHOW_MESSAGE are separate keys, so a listener bound to one
    /// does not receive the other.
    /// </summary>
    public readonly string SHOW_MESSAGE_WITH_DURATION = "SHOW_MESSAGE_WITH_DURATION";
    public readonly string SHOW_BIG_MESSAGE_WITH_DURATION = "SHOW_BIG_MESSAGE_WITH_DURATION";
    public readonly string SHOW_MESSAGE = "SHOW_MESSAGE";
    public readonly string HIDE_MESSAGE = "HIDE_MESSAGE";
    public readonly string BLACK_SCREEN = "BLACK_SCREEN";

    public readonly string LOADING = "LOADING";
    public readonly string PAUSE = "PAUSE";
    public readonly string HINT = "HINT";
    public readonly string SAVE_GAME = "SAVE_GAME";
    public readonly string SHOW_RATE_US = "SHOW_RATE_US";
    public readonly string SHOW_LIVES = "SHOW_LIVES";
    public readonly string UPDATE_INVENTORY = "UPDATE_INVENTORY";
    public readonly string SHOW_HINT = "SHOW_HINT";
}
