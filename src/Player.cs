using UnityEngine;

/// <summary>
/// The player's component. Initialize (from Level) starts its parts: inventory, movement,
/// animator, input and the coat. A world tap on an Interactable goes to its OnTap; any other world
/// tap walks there. A walk remembers the interactable it heads for, which gets
/// OnPlayerMovementEnd on arrival.
/// </summary>
public class Player : MonoBehaviour
{
	[SerializeField]
	private ExtendableTrenchcoat trenchcoat;

	private PlayerMovement movement;
	private Vector3 lastPosition;
	private Interactable walkTarget;

	public delegate void OnPlayerMovementStartDelegate();
	public event OnPlayerMovementStartDelegate OnPlayerMovementStart;

	public delegate void OnPlayerMovementCompleteDelegate();
	public event OnPlayerMovementCompleteDelegate OnPlayerMovementComplete;

	public delegate void OnPlayerPositionUpdateDelegate(Vector3 newPosition);
	public event OnPlayerPositionUpdateDelegate OnPlayerPositionUpdate;

	public delegate void OnAnimationEndedDelegate(PlayerAnimator.PlayerAnimation animation);
	public event OnAnimationEndedDelegate OnAnimationEnded;

	public Inventory PlayerInventory { get; private set; }
	public PlayerAnimator Animator { get; private set; }
	public Interactable CurrentSelectedInteractable { get; set; }
	/// <summary>
	/// Units per second, from the last two position updates.
	/// </summary>
	public float PlayerVelocity { get; private set; }

	/// <summary>
	/// Parts are looked up here, since other scripts read the inventory in their Start.
	/// </summary>
	void Awake()
	{
		PlayerInventory = GetComponent<Inventory>();
		Animator = GetComponent<PlayerAnimator>();
		movement = GetComponent<PlayerMovement>();
		lastPosition = transform.position;
	}

	public void Initialize()
	{
		PlayerInventory.Initialize();
		movement.Initialize();
		Animator.Initialize(this);
		Singleton<InputManager>.Instance.SetPlayer(this);
		Singleton<InputManager>.Instance.OnTap += onTap;
		if (trenchcoat != null)
		{
			trenchcoat.Initialize(this);
		}
	}

	private void onTap(GameObject target, Vector3 point, bool isGUI)
	{
		if (isGUI || target == null)
		{
			return;
		}
		Interactable interactable = target.GetComponent<Interactable>();
		if (interactable != null)
		{
			interactable.OnTap(this, target, point, isGUI);
		}
		else
		{
			Move(null, target, point, isGUI);
		}
	}

	/// <summary>
	/// A tap too close to walk completes the movement at once.
	/// </summary>
	public void Move(Interactable interactable, GameObject target, Vector3 point, bool isGUI)
	{
		walkTarget = interactable;
		if (movement.MoveToPoint(target, point, isGUI))
		{
			Animator.SwitchAnimation(PlayerAnimator.PlayerAnimation.Walk);
			if (OnPlayerMovementStart != null)
			{
				OnPlayerMovementStart();
			}
		}
	}

	/// <summary>
	/// The remembered interactable is forgotten before its OnPlayerMovementEnd runs, so a second
	/// completion of the same walk does not interact again.
	/// </summary>
	public void CompleteMovement()
	{
		if (Animator.CurrentAnimation == PlayerAnimator.PlayerAnimation.Walk)
		{
			Animator.SwitchAnimation(PlayerAnimator.PlayerAnimation.Idle);
		}
		if (OnPlayerMovementComplete != null)
		{
			OnPlayerMovementComplete();
		}
		Interactable reached = walkTarget;
		walkTarget = null;
		if (reached != null)
		{
			reached.OnPlayerMovementEnd(this);
		}
	}

	/// <summary>
	/// Ends the walk where the player stands, without interacting.
	/// </summary>
	public void stopMovement()
	{
		movement.StopTweenMovement();
		walkTarget = null;
		if (Animator.CurrentAnimation == PlayerAnimator.PlayerAnimation.Walk)
		{
			CompleteMovement();
		}
	}

	public void UpdatePosition(Vector3 position)
	{
		PlayerVelocity = Time.deltaTime > 0f ? Vector3.Distance(position, lastPosition) / Time.deltaTime : 0f;
		lastPosition = position;
		if (OnPlayerPositionUpdate != null)
		{
			OnPlayerPositionUpdate(position);
		}
	}

	public void Teleport(Vector3 position, Quaternion rotation)
	{
		movement.teleportPlayer(position, rotation);
		lastPosition = position;
	}

	public void StartAnimation(PlayerAnimator.PlayerAnimation animation)
	{
		Animator.SwitchAnimation(animation);
	}

	public void AnimationEnded(PlayerAnimator.PlayerAnimation animation)
	{
		if (OnAnimationEnded != null)
		{
			OnAnimationEnded(animation);
		}
	}

	/// <summary>
	/// An item dropped on an interactable: it becomes the selected item and the interactable's drag
	/// actions run.
	/// </summary>
	public void OnItemUsed(GameObject hit, Item item, Vector3 position)
	{
		PlayerInventory.SelectItem(item);
		CurrentSelectedInteractable = hit.GetComponent<Interactable>();
		CurrentSelectedInteractable.OnDragFinished(this, position);
	}
}
