using UnityEngine;

public class BubbleInteractable : BaseInteractible
{
	[SerializeField]
	private BubbleOptions.BubbleChoice choice1;

	[SerializeField]
	private BubbleOptions.BubbleChoice choice2;

	private Player player;
	private BubbleOptions wheel;

	public override void OnPlayerMovementEnd(Player agent) {
		// With an item selected, the interact actions run at once with no menu.
		if(agent.PlayerInventory.SelectedItem != null) {
			triggerActions(onInteractActions, agent);
		} else {
			Camera cam = Singleton<CameraManager>.Instance.GUICamera;
			
			this.wheel = Singleton<GUIManager>.Instance.BubbleOptions;
			wheel.Display(this.choice1, this.choice2, this.gameObject.transform.position);
			player = agent;
			// The handler is added on every arrival and removed in react; any tap that is not a
			// choice (even one on this object, to arrive again) reports NONE first.
			wheel.OnInteract += react;
		}
	}
	
	private void react(BubbleOptions.BubbleChoice choice) {
		SoundManager.Instance.PlayClip("interactible_tap", SoundGroup.GROUP.Feedback);
		if(choice == BubbleOptions.BubbleChoice.EXAMINE) {
			triggerActions(onExamineActions, player);
		} else if(choice == BubbleOptions.BubbleChoice.PICK || choice == BubbleOptions.BubbleChoice.TALK) {
			triggerActions(onInteractActions, player);
		}
		
		wheel.OnInteract -= this.react;
	}

}
