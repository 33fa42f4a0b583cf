/*
 * Hinged door that the player or an enemy can operate, driven by a StateMachine of shared DoorBase
 * states. Operate records the user in DoorUser, then StateMachine.Update lets the current state
 * pick the angle, play the sound, start the swing and switch state, after which CarvingOperator
 * adjusts the NavMeshObstacle. The swing coroutine clears CanUse while the door moves, so further
 * operations are ignored until it finishes. ResetState snaps the door back to its starting
 * rotation and to the closed state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class Door : MonoBehaviour, IInteractable, IOperable, ILockable
{
    private Vector3 _initialRotation;
    private NavMeshObstacle _navMeshObstacle;
    public bool Locked;
    public DoorMaterial Material;

    #region Stats

    public float RotationAngle { get; set; }
    public bool CanUse { get; set; }
    /// <summary>
    /// Casts the machine's current state to DoorBase, so it only works after Start has set a state.
    /// </summary>
    public bool IsOpen => ((DoorBase)StateMachine.CurrentState).IsOpen;
    public GameObject DoorUser { get; set; }
    public StateMachine<Door> StateMachine { get; set; }

    #endregion

    #region Methods

    void Start()
    {
        StateMachine = new StateMachine<Door>(this);
        StateMachine.ChangeState(ClosedState.Instanse);
        CanUse = true;
        _initialRotation = transform.eulerAngles;
        _navMeshObstacle = GetComponent<NavMeshObstacle>();
    }

    public void Operate()
    {
        if (Locked)
        {
            MessageManager.Instance.ShowMessageWithDuration("Game/DoorLock");
            Singleton<GameManager>.Instance.Audio.Play("DoorLocked", gameObject, false);
            return;
        }

        if (!CanUse)
            return;

        DoorUser = Singleton<GameManager>.Instance.Player.GetPlayer().gameObject;
        StateMachine.Update();
        StartCoroutine(CarvingOperator());
    }

    /// <summary>
    /// The enemy path has no Locked check, so an enemy can open a locked door.
    /// </summary>
    public void Operate(Enemy enemy)
    {
        if (!CanUse)
            return;

        DoorUser = enemy.gameObject;
        StateMachine.Update();
        StartCoroutine(CarvingOperator());
    }

    public void Unlock()
    {
        Locked = false;
    }

    public void PlayOpenSound()
    {
        switch (Material)
        {
            case DoorMaterial.Wood:
                Singleton<GameManager>.Instance.Audio.Play("DoorWoodOpen", gameObject, false);
                break;
            case DoorMaterial.Metal:
                Singleton<GameManager>.Instance.Audio.Play("DoorMetalOpen", gameObject, false);
                break;
        }
    }

    public void PlayCloseSound()
    {
        switch (Material)
        {
            case DoorMaterial.Wood:
                Singleton<GameManager>.Instance.Audio.Play("DoorWoodClose", gameObject, false);
                break;
            case DoorMaterial.Metal:
                Singleton<GameManager>.Instance.Audio.Play("DoorMetalClose", gameObject, false);
                break;
        }
    }

    IEnumerator CarvingOperator()
    {
        // By now the state has already switched, so IsOpen reflects the new state: a door that
        // just opened starts carving after 0.5 s, and a door that just closed stops carving at
        // once.
        if (IsOpen)
        {
            yield return new WaitForSeconds(0.5f);
            _navMeshObstacle.carving = true;
        }
        else
        {
            _navMeshObstacle.carving = false;
        }
    }

    public void ResetState()
    {
        transform.eulerAngles = _initialRotation;
        StateMachine.ChangeState(ClosedState.Instanse);
        CanUse = true;
    }

    #endregion
}
