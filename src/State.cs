/// <summary>
/// Base for states that StateMachine runs, passing the owner into the enter, update and exit calls.
/// </summary>
public abstract class State<T>
{
    public abstract void EnterState(T owner);
    public abstract void UpdateState(T owner);
    public abstract void ExitState(T owner);
}
