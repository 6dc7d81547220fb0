using System.Collections.Generic;

/// <summary>
/// The transitions and ticks of the state machine.
/// </summary>
public partial class FSM<T>
{
    // States that got their Init on this machine.
    private HashSet<State<T>> initialized = new HashSet<State<T>>();

    public bool ChangeState(State<T> newState)
    {
        return ChangeState(newState, true);
    }

    /// <summary>
    /// Makes newState the current state. Init runs the first time a state is used here; with
    /// callEnterExit the old state's Exit and the new state's Enter run too (Configure passes
    /// false and leaves Enter to the owner). Null or the current state changes nothing.
    /// </summary>
    public bool ChangeState(State<T> newState, bool callEnterExit)
    {
        if (newState == null || newState == CurrentState)
        {
            return false;
        }
        if (initialized.Add(newState))
        {
            newState.Init(Owner);
        }
        if (callEnterExit && CurrentState != null)
        {
            CurrentState.Exit(Owner);
        }
        PreviousState = CurrentState;
        CurrentState = newState;
        if (callEnterExit)
        {
            CurrentState.Enter(Owner);
        }
        return true;
    }

    public void Update()
    {
        if (CurrentState != null) CurrentState.Execute(Owner);
    }

    public void FixedUpdate()
    {
        if (CurrentState != null) CurrentState.ExecuteFixed(Owner);
    }

    public void LateUpdate()
    {
        if (CurrentState != null) CurrentState.ExecuteLate(Owner);
    }
}
