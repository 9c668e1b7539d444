using UnityEngine;


/// <summary>
/// Base class for states. Enter stores the owner so subclasses can use it between calls.
/// </summary>
public class FSMState<T> : MonoBehaviour
{
	/// <summary>
	/// Method called when the state is entered.
	/// </summary>
	/// <param name="owner">
	/// A <see cref="T"/>
	/// the owner should be a monobehaviour
	/// </param>
	public virtual void Enter(T owner)
	{
		// Overrides must call base.Enter, or owner stays unset.
		this.owner = owner;
	}
	
	protected T owner;
	
	/// <summary>
	/// Method called every frame if the state is active
	/// </summary>
	/// <param name="owner">
	/// A <see cref="T"/>
	/// </param>
	public virtual void UpdateState(T owner)
	{
		
	}
	
	/// <summary>
	/// Method called when the state it exited
	/// </summary>
	/// <param name="owner">
	/// A <see cref="T"/>
	/// </param>
	public virtual void Exit(T owner)
	{
		
	}
}
