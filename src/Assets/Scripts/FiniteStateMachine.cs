/*
 * Keeps the current, previous and global state of a generic state machine. Each FSMState subclass
 * must provide Enter and Exit and may override the three per-update Execute hooks. All state slots
 * start null and can be set only from inside the class.
 */
using UnityEngine;

public abstract class FSMState<T> : ScriptableObject
{
	public virtual void Execute(T entity) {}
	public virtual void ExecuteFixed(T entity) {}
	public virtual void ExecuteLate(T entity) {}
	public abstract void Enter(T entity);
	public abstract void Exit(T entity);
}

public partial class FiniteStateMachine<T>
{
	public FiniteStateMachine()
	{
		CurrentState		= null;
		PreviousState		= null;
		GlobalState			= null;
	}

	public FSMState<T> CurrentState { get; private set; }

	public FSMState<T> PreviousState { get; private set; }

	public FSMState<T> GlobalState { get; private set; }

	public T Owner { get; private set; }

	// This sets the state to what you want
	public bool ChangeState(FSMState<T> NewState){ return ChangeState(NewState,false); }
}
