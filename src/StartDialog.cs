/*
 * Game event that starts a conversation. It switches to the camera on this object, asks the
 * DialogueGUI to show the dialogue of the NPC on this object or its nearest ancestor, and reports
 * the start to analytics. Initialize must be called with the GUI before Execute. When the GUI
 * reports a finished dialogue, the optional external trigger fires.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class StartDialog : GameEvent {
    [HideInInspector]
    public DialogueGUI gui;
    [SerializeField]
    private DialogueAnimator dialogueAnimator;

    [SerializeField]
    private TriggeredExternally triggeredWhenDone;

    private NPC npc;
    private DialogueTree.Dialogue dialogue;
    private Camera dialogueCamera;
    private Player player;

    private void Start() {
        dialogueCamera = GetComponent<Camera>();

        for (Transform t = gameObject.transform; t != null; t = t.parent) {
            npc = (NPC)t.GetComponent(typeof(NPC));
            if (npc != null) {
                break;
            }
        }
    }

	public void Initialize (DialogueGUI gui) {
		this.gui = gui;
        gui.OnDialogueDone += OnDialogueDoneHandler;
	}

    void OnDialogueDoneHandler()
    {
		// Each instance subscribed to the GUI hears the done event, but only active ones fire
		// their trigger.
		if (!gameObject.activeInHierarchy) {
			return;
		}
        if (triggeredWhenDone)
        {
            triggeredWhenDone.Trigger();
        }
    }

	public override void Execute(Action.ActionData data) {
        if (dialogueCamera != null)
        {
            CameraManager.Instance.SwitchCamera(dialogueCamera);
        }

        gui.ShowDialogue(npc,dialogueAnimator);
        GameAnalyticsManager.Instance.StartDialog();

        if (data.ContainsKey("player"))
        {
            player = data.Get("player") as Player;
        }

	}
}
