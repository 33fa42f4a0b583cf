/*
 * Asset that owns the single live player object. Create replaces any existing player with a fresh
 * prefab instance at a start point, using settings for the location, and most public calls forward
 * to that player. While enabled, it relays player input and game events from EventManager to the
 * player and drops them when no player exists. On death it spends a life and decides between a
 * respawn and a final scene. Unsubscribing is skipped once the quit flag is set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerManager", menuName = "Managers/Player manager")]
public class PlayerManager : ScriptableObject
{
    /// <summary>
    /// Once this is true, OnDisable leaves the EventManager subscriptions in place.
    /// </summary>
    private bool m_IsApplicationQuit;
    /// <summary>
    /// The one controlled player, null before Create and after Remove. GetPosition, SetActive,
    /// Move, Rotate and the other direct forwarders dereference it without a check, so they need a
    /// live player.
    /// </summary>
    private Player m_Player;

    public GameObject prefab;

    /// <summary>
    /// Remove runs first so the previous player is destroyed rather than left in the scene. The
    /// prefab must carry a Player component, otherwise m_Player is null and the next line throws.
    /// </summary>
    public void Create(PlayerStartPoint point, LocationType location = LocationType.Default, bool active = true)
    {
        Remove();
        m_Player = Instantiate(prefab).GetComponent<Player>();
        m_Player.MoveToStartPoint(point);
        m_Player.SetSettings(PlayerSettings.GetSettings(location));
        m_Player.SetActive(active);
    }

    public void Remove()
    {
        if (m_Player != null)
        {
            // Unity destroys the object at the end of the frame. The field is cleared at once, so
            // GetPlayer reports no player immediately.
            Destroy(m_Player.gameObject);
        }

        m_Player = null;
    }

    public Player GetPlayer()
    {
        // Unity's overloaded == treats a destroyed player as null, so this returns a true null.
        // The ?. calls in the handlers below depend on that, because ?. itself ignores Unity's
        // overload.
        return m_Player != null ? m_Player : null;
    }

    public Vector3 GetPosition()
    {
        return m_Player.transform.position;
    }

    public void SetActive(bool value)
    {
        m_Player.SetActive(value);
    }

    public void SetActiveOnlyCamera(bool value)
    {
        m_Player.SetActive(value, true);
    }

    public void Move(Vector3 position)
    {
        ObjectMover.Move(m_Player.gameObject, position);
    }

    public void Rotate(Vector3 eulerAngles)
    {
        m_Player.Rotate(eulerAngles);
    }

    public void MoveToObject(GameObject obj)
    {
        m_Player.MoveToObject(obj);
    }

    public void RotateOnClown(Enemy enemy, float speed)
    {
        m_Player.RotateOnClown(enemy, speed);
    }

    public PlayerStartPoint? GetSavePoint()
    {
        return m_Player.SavePoint;
    }

    public bool СheckVisible(GameObject target)
    {
        if (m_Player == null || target == null || !target.activeInHierarchy)
        {
            return false;
        }

        // Viewport x and y run from 0 to 1 across the view of the first Camera under the player,
        // and z is depth in front of it. For example, (0.5, 0.5, 10) counts as visible and (0.5,
        // 0.5, -3), which is behind the camera, does not. Only the target's pivot is tested, not
        // its bounds or occlusion.
        var point = m_Player.GetComponentInChildren<Camera>().WorldToViewportPoint(target.transform.position);
        return point.z > 0 && point.x >= 0 && point.x <= 1 && point.y >= 0 && point.y <= 1;
    }

    private void OnApplicationQuit()
    {
        m_IsApplicationQuit = true;
    }

    /// <summary>
    /// Each subscription here is paired with a removal in OnDisable that uses the same event name
    /// and type argument. A handler added here without its matching removal keeps its subscription
    /// after this asset is disabled.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("PlayerManager подписка на события");
        EventManager.Instance.StartListening<MovementEvent>(EventNames.Player.MOVEMENT, OnMovement);
        EventManager.Instance.StartListening<RotationEvent>(EventNames.Player.ROTATION, OnRotation);
        EventManager.Instance.StartListening<bool>(EventNames.Player.LOCK_CONTROL, OnLockControl);
        EventManager.Instance.StartListening<Shelter>(EventNames.Game.POSSIBLE_SHELTER, OnPossibleShelter);
        EventManager.Instance.StartListening<PlayerStartPoint?>(EventNames.Game.SAVE_POINT, OnSavePoint);
        EventManager.Instance.StartListening(EventNames.Player.SIT_DOWN, OnSitDown);
        EventManager.Instance.StartListening(EventNames.Player.TRY_STAND_UP, OnStandUp);
        EventManager.Instance.StartListening(EventNames.Player.HIDING, OnHiding);
        EventManager.Instance.StartListening(EventNames.Player.UNHIDING, OnUnhiding);
        EventManager.Instance.StartListening(EventNames.Player.FLASHLIGHT_ON, OnFlashlightOn);
        EventManager.Instance.StartListening(EventNames.Player.FLASHLIGHT_OFF, OnFlashlightOff);
        EventManager.Instance.StartListening(EventNames.Player.DIES, OnDies);
    }

    private void OnDisable()
    {
        if (!m_IsApplicationQuit)
        {
            Debug.Log("PlayerManager отписка от событий");
            EventManager.Instance.StopListening<MovementEvent>(EventNames.Player.MOVEMENT, OnMovement);
            EventManager.Instance.StopListening<RotationEvent>(EventNames.Player.ROTATION, OnRotation);
            EventManager.Instance.StopListening<bool>(EventNames.Player.LOCK_CONTROL, OnLockControl);
            EventManager.Instance.StopListening<Shelter>(EventNames.Game.POSSIBLE_SHELTER, OnPossibleShelter);
            EventManager.Instance.StopListening<PlayerStartPoint?>(EventNames.Game.SAVE_POINT, OnSavePoint);
            EventManager.Instance.StopListening(EventNames.Player.SIT_DOWN, OnSitDown);
            EventManager.Instance.StopListening(EventNames.Player.TRY_STAND_UP, OnStandUp);
            EventManager.Instance.StopListening(EventNames.Player.HIDING, OnHiding);
            EventManager.Instance.StopListening(EventNames.Player.UNHIDING, OnUnhiding);
            EventManager.Instance.StopListening(EventNames.Player.FLASHLIGHT_ON, OnFlashlightOn);
            EventManager.Instance.StopListening(EventNames.Player.FLASHLIGHT_OFF, OnFlashlightOff);
            EventManager.Instance.StopListening(EventNames.Player.DIES, OnDies);
        }
    }

    /// <summary>
    /// Like the handlers below, this drops the event silently when GetPlayer finds no live player,
    /// for example before Create or after Remove.
    /// </summary>
    private void OnMovement(MovementEvent e)
    {
        GetPlayer()?.Move(e.deltaX, e.deltaZ);
    }

    private void OnRotation(RotationEvent e)
    {
        GetPlayer()?.Rotate(e.rotation, e.minimumVert, e.maximumVert);
    }

    private void OnLockControl(bool value)
    {
        GetPlayer()?.LockControl(value);
    }

    private void OnPossibleShelter(Shelter shelter)
    {
        GetPlayer()?.SetPossibleShelter(shelter);
    }

    private void OnSavePoint(PlayerStartPoint? point)
    {
        GetPlayer()?.SetSavePoint(point);
    }

    private void OnSitDown()
    {
        GetPlayer()?.SitDown();
    }

    private void OnStandUp()
    {
        GetPlayer()?.StandUp();
    }

    private void OnHiding()
    {
        GetPlayer()?.Hide();
    }

    private void OnUnhiding()
    {
        GetPlayer()?.Unhide();
    }

    private void OnFlashlightOn()
    {
        // The request is ignored unless the player has a flashlight, while OffFlashlight below is
        // forwarded without that check.
        if (GetPlayer() != null && m_Player.HaveFlashlight())
        {
            m_Player.OnFlashlight();
        }
    }

    private void OnFlashlightOff()
    {
        GetPlayer()?.OffFlashlight();
    }

    /// <summary>
    /// Lives are decremented first and then checked. Starting with 3: the first death leaves 2 and
    /// the player respawns; the next leaves 1, so the EndBad final scene is requested through
    /// LoadFinalSceneAsync and the player still respawns; the next leaves 0, so the final scene
    /// starts and no respawn happens.
    /// </summary>
    private void OnDies()
    {
        // PlayerInfo is a class instance, so the decrement changes the shared progress directly.
        var progress = ProgressManager.Instance.PlayerInfo;
        progress.Lives--;

        if (progress.Lives == 1)
        {
            GameManager.Instance.Level.LoadFinalSceneAsync(LevelInfo.EndBad);
        }

        if (progress.Lives <= 0)
        {
            GameManager.Instance.Level.StartFinalScene();
            EventManager.Instance.SendEvent(EventNames.Game.START_FINAL_SCENE);
            // Returning here stops the respawn once no lives remain. Otherwise m_Player is used
            // below without a null check, so a live player is required.
            return;
        }

        m_Player.Die();
        EventManager.Instance.SendEvent(EventNames.Game.WAKE_UP_AFTER_DEAD);
    }
}
