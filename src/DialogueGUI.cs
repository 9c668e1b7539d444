/*
 * Drives the conversation panel. ShowDialogue blocks world taps, switches the GUI to its dialogue
 * state and selects the NPC's conversation in the dialogue tree; StartDialogue then draws the
 * current step. A one-entry step shows a single line that the NPC may speak aloud, while a step of
 * two to five entries shows a title and up to four answer buttons. DialogueAnswer passes the
 * chosen option to the tree and then either draws the next step or calls HideDialogue.
 * HideDialogue restores input, GUI state and camera, stores the last dialogue and raises
 * OnDialogueDone.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueGUI : MonoBehaviour
{
	[SerializeField]
	private TextMesh dTitle;
	[SerializeField]
	private DialogueButton dButton0;
	[SerializeField]
	private DialogueButton dButton1;
	[SerializeField]
	private DialogueButton dButton2;
	[SerializeField]
	private DialogueButton dButton3;
	[SerializeField]
	private DialogueButton dButton4;
    [SerializeField]
    private SpriteRenderer fingerPrint;
    [HideInInspector]
    public int numberOfOptions = 0;
    [SerializeField]
    private DialogueTree dialogueTree;
    public System.Action OnDialogueDone;
    public DialogueTree.Dialogue LastDialogue;
	
	private string titleText;

    private DialogueAnimator dialogueAnimator;
	private NPC currentNpc;

    /// <summary>
    /// Hands this panel to every StartDialog in the scene so that they can open conversations
    /// through it.
    /// </summary>
    public void Initialize()
    {
        var buttons = transform.GetComponentsInChildren<DialogueButton>();
        var dialogs = FindObjectsOfType(typeof (StartDialog)) as StartDialog[];
        foreach (var dialog in dialogs)
        {
            dialog.Initialize(this);
        }
    }

    /// <summary>
    /// Shows entry 0 as the title and fills option buttons 1 up to dialogueOption from the list of
    /// the same indices, so the list needs dialogueOption + 1 entries.
    /// </summary>
    void SetAndDisplayDialogueOption(int dialogueOption, List<KeyValuePair<int, DialogueTree.TextFormat>> dialogueOptions)
    {
        dTitle.text = dialogueOptions[0].Value.text;
        if (dialogueOption >= 1)
            dButton1.SetText(dialogueOptions[1].Key, dialogueOptions[1].Value);

        if (dialogueOption >= 2)
            dButton2.SetText(dialogueOptions[2].Key, dialogueOptions[2].Value);

        if (dialogueOption >= 3)
            dButton3.SetText(dialogueOptions[3].Key, dialogueOptions[3].Value);

        if (dialogueOption >= 4)
            dButton4.SetText(dialogueOptions[4].Key, dialogueOptions[4].Value);
    }

    public void StartDialogue()
    {
        var dialogueOptions = dialogueTree.GetDialogue();

        // A single entry is a spoken line. The fingerprint shows, and if an animator was given and
        // the line is not the player's, the NPC animates; the voice clip stops the animation when
        // it ends.
        if (dialogueOptions.Count < 2)
        {
            fingerPrint.enabled = true;

            if (dialogueAnimator)
            {
                if (!dialogueOptions[0].Value.player)
                {
                    dialogueAnimator.Talk(dialogueOptions[0].Value.mood, dialogueOptions[0].Value.textID);
                    SoundManager.Instance.PlayDialogueClip(dialogueOptions[0].Value.textID, dialogueAnimator.Stop);
                }
            }
        }
        else
        {
            fingerPrint.enabled = false;
        }

        // With n entries from 2 to 5, entry 0 becomes the title and entries 1 to n-1 fill that
        // many option buttons. For example, with 3 entries buttons 1 and 2 show, and buttons 3 and
        // 4 hide.
        switch (dialogueOptions.Count)
        {
            case 1:
                //If we only have 1 choice the choice is main dialogue
                //And we can't answer with anything else -> disabled all the rest
                EnableButtons(false, true, false, false, false, false);
                dButton0.SetText(dialogueOptions[0].Key, dialogueOptions[0].Value);
                break;
            case 2:
                EnableButtons(true, false, true, false, false, false);
                SetAndDisplayDialogueOption(1, dialogueOptions);
                break;
            case 3:
                EnableButtons(true, false, true, true, false, false);
                SetAndDisplayDialogueOption(2, dialogueOptions);
                break;
            case 4:
                EnableButtons(true, false, true, true, true, false);
                SetAndDisplayDialogueOption(3, dialogueOptions);
                break;
            case 5:
                EnableButtons(true, false, true, true, true, true);
                SetAndDisplayDialogueOption(4, dialogueOptions);
                break;
        }
    }

    void EnableButtons(bool enableTitle, bool enableMainDialogue, bool enableOption1,
        bool enableOption2, bool enableOption3, bool enableOption4)
    {
        // Each flag sets whether the whole object is active, so a hidden button's children are
        // hidden with it.
        dTitle.gameObject.SetActive(enableTitle);
        dButton0.gameObject.SetActive(enableMainDialogue);
        dButton1.gameObject.SetActive(enableOption1);
        dButton2.gameObject.SetActive(enableOption2);
        dButton3.gameObject.SetActive(enableOption3);
        dButton4.gameObject.SetActive(enableOption4);
    }
	
	public void ShowDialogue(NPC npc, DialogueAnimator dialogueAnimator)
	{
        currentNpc = npc;
		// This turn is undone by the +70 turn in HideDialogue, so the two must stay paired.
		if (currentNpc.name == "Pig")
		{
			currentNpc.transform.Rotate(new Vector3(0, -70, 0));
		}
        //Should not be able to tap on something else during the cutsceen state
        Singleton<InputManager>.Instance.onWorldTouchEnabled = false;
        Singleton<GUIManager>.Instance.FSM.ChangeState(Singleton<GUIManager>.Instance.StateGUIDialogue);
        dialogueTree.SelectDialogue(npc);
		
	    // Must be set before StartDialogue, which reads it to animate the speaker.
	    this.dialogueAnimator = dialogueAnimator;
        StartDialogue();
    }
	
	public void DialogueAnswer(int optionIndex)
	{
		//If pickOption returns true it is a dialogueOption not main dialogue
	    if (dialogueTree.PickOption(optionIndex))
	    {
	        // PickOption has already moved the tree to the next step, so redrawing shows that
	        // step.
	        StartDialogue();
	    }
	    else
	    {
	        HideDialogue();
	    }
	}
	
	//Should be called by DialogueButtons when the last option is pressed
    public void HideDialogue()
    {
		if (currentNpc.name == "Pig")
		{
			currentNpc.transform.Rotate(new Vector3(0, +70, 0));
		}
        if (dialogueAnimator)
            dialogueAnimator.EndDialogue();
        //Now you can tap on other stuff again
        Singleton<InputManager>.Instance.onWorldTouchEnabled = true;
        Singleton<GUIManager>.Instance.FSM.ChangeState(Singleton<GUIManager>.Instance.StateGUIPlaying);
        Singleton<CameraManager>.Instance.SwitchToPreviousCamera();
        // Captured before OnDialogueDone fires, so its handlers can read which dialogue just
        // ended.
        LastDialogue = dialogueTree.CurrentDialogue;

        OnDialogueDone.Invoke();
    }
}
