public partial class FSM<T>
{
    #region " Public Functions and Properties " 

    /// <summary>
    /// Both states stay null until Configure sets the initial state.
    /// </summary>
    public FSM()
    {
        this.CurrentState = null;
        this.PreviousState = null;
    }

    public State<T> CurrentState { get; private set; }
    public State<T> PreviousState { get; private set; }
    public T Owner { get; private set; }

    // Setups up the initial state and the owner of the state machine
    public void Configure(T owner, State<T> initialState)
    {
        Owner = owner;
        ChangeState(initialState, false);
    }
    #endregion

}
