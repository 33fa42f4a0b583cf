/*
 * Closed state of a door's state machine, with one shared instance serving every door, so per-door
 * data lives on the Door. UpdateState sets RotationAngle from the side the user stands on, plays
 * the open sound, starts the Rotate coroutine on the door and switches the machine to OpenedState.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class ClosedState : DoorBase
{
    private static ClosedState _instance;
    private float _angle = 90f;

    #region Props

    public static ClosedState Instanse
    {
        get
        {
            if (_instance == null)
                _instance = new ClosedState();
            return _instance;
        }
    }

    public override bool IsOpen => false;

    #endregion

    #region Constructors

    private ClosedState()
    {
        if (_instance != null)
            return;
        _instance = this;
    }

    #endregion

    #region Methods

    public override void EnterState(Door door) { }

    
    public override void ExitState(Door door) { }

    
    public override void UpdateState(Door door)
    {
        CalculatePosition(door);
        door.PlayOpenSound();
        door.StartCoroutine(Rotate(door));
        door.StateMachine.ChangeState(OpenedState.Instanse);
    }

    private void CalculatePosition(Door door)
    {
        var forward = door.transform.TransformDirection(Vector3.forward);
        var toOther = door.transform.position - door.DoorUser.transform.position;
        // A negative dot product means the user is ahead of the door along its forward axis,
        // giving +90; a user behind or level with it gives −90.
        door.RotationAngle = Vector3.Dot(forward, toOther) < 0 ? _angle : -_angle;
    }

    #endregion
}
