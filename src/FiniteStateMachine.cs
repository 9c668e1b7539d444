using UnityEngine;

public class FiniteStateMachine<T>
{
	public FiniteStateMachine (T _owner, FSMState<T> firstState = null)
	{
		Owner = _owner;
		
		// A null firstState leaves the machine with no current state until ChangeState is given
		// one.
		ChangeState(firstState);
	}
	
	public T Owner
	{
		get;private set;
	}

	
	/// <summary>
	/// The current state
	/// </summary>
	/// <value>
	/// A <see cref="FSMState<T>"/>
	/// </value>
	public FSMState<T> CurrentState
	{
		get;private set;
	}
	
	
	/// <summary>
	/// The last state
	/// </summary>
	/// <value>
	/// A <see cref="FSMState<T>"/>
	/// </value>
	public FSMState<T> LastState
	{
		get;private set;
	}
	
	/// <summary>
	/// Change to a new state of the finite state machine.
	/// </summary>
	/// <param name="newState">
	/// A <see cref="FSMState<T>"/>
	/// </param>
	public void ChangeState(FSMState<T> newState)
	{
		if(CurrentState == newState || newState == null)//if we're going to the same new state, then return.
		{                           //if we're trying to change to nothing, we probably forgot to assign a new state,
			return; //or we don't want to transition to anything.
		}
		
		// The old state exits before the new one becomes current and enters. LastState keeps the
		// previous state.
		LastState = CurrentState;
		
		if(LastState != null)
			LastState.Exit(Owner);
		
		CurrentState = newState;
		
		CurrentState.Enter(Owner);
		
	}
	
	/// <summary>
	/// Update the machine each frame, only updating the current state.
	/// </summary>
	public void Update()
	{
		// Uses Unity's object truth test, so a destroyed state component also counts as no state.
		if(CurrentState)
		{
			CurrentState.UpdateState(Owner);
		}
	}
}
