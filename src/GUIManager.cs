/*
 * Holds the GUI's finite state machine and one reference to each GUI state component. Awake finds
 * each state on this object or its children, so the references exist before any Start runs. Start
 * then builds the machine on initialState, so FSM is null until then, and callers such as
 * AndroidManager check for that.
 */
using UnityEngine;

public class GUIManager : Singleton<GUIManager>
{
	public FiniteStateMachine<GUIManager> FSM;
	
	[HideInInspector]
	public GUIStateMainMenu StateGUIMainMenu;
	[HideInInspector]
	public GUIStateIngameMenu StateGUIIngameMenu;
	[HideInInspector]
	public GUIStateDialogue StateGUIDialogue;
	[HideInInspector]
	public GUIStatePlaying StateGUIPlaying;
    [HideInInspector]
	public GUIStateOptions StateGUIOptions;
    [HideInInspector]
	public GUIStateCredits StateGUICredits;
    [HideInInspector]
	public GUIStateIntro StateGUIIntro;
    [HideInInspector]
	public GUIStateOutro StateGUIOutro;

    public GUIState initialState;
	
	public FadeInOutGUI FadeInOutGUI;
	public BubbleOptions BubbleOptions;
	public Notebook Notebook;
	
	
	private void Awake()
	{
		// GetComponentInChildren returns the first match or null, so a missing state component
		// leaves its field null.
		StateGUIMainMenu = GetComponentInChildren(typeof(GUIStateMainMenu)) as GUIStateMainMenu;
		StateGUIIngameMenu = GetComponentInChildren(typeof(GUIStateIngameMenu)) as GUIStateIngameMenu;
		StateGUIDialogue = GetComponentInChildren(typeof(GUIStateDialogue)) as GUIStateDialogue;
		StateGUIPlaying = GetComponentInChildren(typeof(GUIStatePlaying)) as GUIStatePlaying;
		StateGUIOptions = GetComponentInChildren(typeof(GUIStateOptions)) as GUIStateOptions;
        StateGUICredits = GetComponentInChildren(typeof(GUIStateCredits)) as GUIStateCredits;
        StateGUIIntro = GetComponentInChildren(typeof(GUIStateIntro)) as GUIStateIntro;
        StateGUIOutro = GetComponentInChildren(typeof(GUIStateOutro)) as GUIStateOutro;
	}
	
	private void Start() {
        FSM = new FiniteStateMachine<GUIManager>(this, initialState);
	}
}
