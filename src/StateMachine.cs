/// <summary>
/// Holds one current state for an owner, where null means no state. ChangeState exits the old state
/// before entering the new one, and Update ticks the current state.
/// </summary>
public class StateMachine<T>
{
    private readonly T m_Owner;

    public State<T> CurrentState { get; private set; }

    public StateMachine(T owner)
    {
        m_Owner = owner;
    }

    public void ChangeState(State<T> newState)
    {
        CurrentState?.ExitState(m_Owner);
        CurrentState = newState;
        CurrentState?.EnterState(m_Owner);
    }

    public void Update()
    {
        CurrentState?.UpdateState(m_Owner);
    }
}
