public partial class FiniteStateMachine<T>
{
	/// <summary>
	/// Sets the owner and both states without any Exit; the global state is entered first, and
	/// either state may be null.
	/// </summary>
	public void Configure(T owner, FSMState<T> InitialState, FSMState<T> InitialGlobalState = null)
	{
		Owner			= owner;
		CurrentState	= InitialState;
		GlobalState		= InitialGlobalState;

		if (GlobalState != null) GlobalState.Enter(Owner);
		if (CurrentState != null) CurrentState.Enter(Owner);
	}

	// The current state is left and entered again only when forced
	public bool ChangeState(FSMState<T> NewState, bool force)
	{
		// A null state, or the current one without force, returns false with nothing changed; a
		// forced re-entry runs Exit then Enter and sets PreviousState to that same state.
		if (NewState == null || (NewState == CurrentState && !force))
			return false;

		if (CurrentState != null) CurrentState.Exit(Owner);
		PreviousState	= CurrentState;
		CurrentState	= NewState;
		CurrentState.Enter(Owner);
		return true;
	}

	public void ChangeGlobalState(FSMState<T> NewState)
	{
		if (GlobalState != null) GlobalState.Exit(Owner);
		GlobalState		= NewState;
		if (GlobalState != null) GlobalState.Enter(Owner);
	}

	/// <summary>
	/// The global state executes before the current one, here and in the fixed and late updates.
	/// </summary>
	public void Update()
	{
		if (GlobalState != null) GlobalState.Execute(Owner);
		if (CurrentState != null) CurrentState.Execute(Owner);
	}

	public void UpdateFixed()
	{
		if (GlobalState != null) GlobalState.ExecuteFixed(Owner);
		if (CurrentState != null) CurrentState.ExecuteFixed(Owner);
	}

	public void UpdateLate()
	{
		if (GlobalState != null) GlobalState.ExecuteLate(Owner);
		if (CurrentState != null) CurrentState.ExecuteLate(Owner);
	}
}
