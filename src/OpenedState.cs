/// <summary>
/// Opened door state with one shared instance: UpdateState negates the door's RotationAngle so the
/// swing reverses the opening one, plays the close sound, starts the Rotate coroutine and switches
/// the machine back to ClosedState.
/// </summary>
public class OpenedState : DoorBase
{
    private static OpenedState _instance;

    #region Props

    public static OpenedState Instanse
    {
        get
        {
            if (_instance == null)
                _instance = new OpenedState();
            return _instance;
        }
    }

    public override bool IsOpen => true;

    #endregion

    #region Constructors

    private OpenedState()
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
        door.RotationAngle = -door.RotationAngle;
        door.PlayCloseSound();
        door.StartCoroutine(Rotate(door));
        door.StateMachine.ChangeState(ClosedState.Instanse);
    }

    #endregion
}
