/*
 * Drives the player's Animator through one bool parameter per PlayerAnimation, keeping one of them
 * true at a time. Initialize must run first: it builds the name table and the per-animation
 * durations from the serialized list, and starts in Idle. Switching to a pickup or door animation
 * turns head movement off. After that animation's configured duration it turns head movement back
 * on, tells the player the animation ended, and returns to Idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAnimator : MonoBehaviour
{
	private Animator animator;
	private Dictionary<PlayerAnimation, string> conversionToString;
    private Dictionary<PlayerAnimation, float> lengths;

	private Player player;

    public enum PlayerAnimation
    {
        Walk,
        LowPickUp,
        MedPickUp,
        OpenDoor,
        Idle,
        HighPickUp
    }

    private PlayerAnimation currentAnimation;

    public PlayerAnimation CurrentAnimation { get { return currentAnimation; } }

    [System.Serializable]
    public class DurationAnimation
    {
        public float animationDuration;
        public PlayerAnimation type;
        
    }
    [SerializeField]
    private List<DurationAnimation> durations;

    private PlayerLookScript playerLookScript;
	public void Initialize(Player p)
	{
		player = p;
		// The Animator on this object or else on a child gets the initial Idle bool and every later
		// switch.
		animator = GetComponentInChildren<Animator>();
        playerLookScript = player.GetComponent<PlayerLookScript>();
		conversionToString = new Dictionary<PlayerAnimation, string>();
		conversionToString.Add(PlayerAnimation.Idle, "Idle");
		conversionToString.Add(PlayerAnimation.LowPickUp, "LowPickUp");
		conversionToString.Add(PlayerAnimation.MedPickUp, "MedPickUp");
		conversionToString.Add(PlayerAnimation.HighPickUp, "HighPickUp");
		conversionToString.Add(PlayerAnimation.Walk, "Walk");
		conversionToString.Add(PlayerAnimation.OpenDoor, "OpenDoor");
		animator.SetBool(conversionToString[PlayerAnimation.Idle], true);

        currentAnimation = PlayerAnimation.Idle;
        lengths = new Dictionary<PlayerAnimation, float>();
        // Each PlayerAnimation may appear only once in durations, since Dictionary.Add throws on a
        // duplicate key.
        foreach (DurationAnimation d in durations)
        {
            lengths.Add(d.type, d.animationDuration);
        }
	}

	public void SwitchAnimation(PlayerAnimation to)
	{
		// Clears the previous bool before setting the new one, so only one state bool stays true.
		animator.SetBool(conversionToString[currentAnimation], false);
		currentAnimation = to;
		animator.SetBool(conversionToString[to], true);

		// Only these four get a timed end; Walk and Idle last until the next switch.
		if (to == PlayerAnimation.HighPickUp || to == PlayerAnimation.MedPickUp || to == PlayerAnimation.LowPickUp || to == PlayerAnimation.OpenDoor) {
			if (playerLookScript)
			    playerLookScript.enableHeadMovement(false);
			StartCoroutine(WaitAnimationEnd(to));
		}

	}

	private IEnumerator WaitAnimationEnd(PlayerAnimation to)
	{
		// Throws KeyNotFoundException if durations had no entry for this animation.
		yield return new WaitForSeconds(lengths[to]);
		if (playerLookScript)
			playerLookScript.enableHeadMovement(true);
		player.AnimationEnded(to);
		// Goes back to Idle only if no other switch happened during the wait.
		if (currentAnimation == to)
		{
			animator.SetBool(conversionToString[PlayerAnimation.Idle], true);
			animator.SetBool(conversionToString[to], false);
			currentAnimation = PlayerAnimation.Idle;
		}


	}
}
