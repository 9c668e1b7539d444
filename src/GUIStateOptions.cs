using UnityEngine;

/// <summary>
/// Options screen. Play stays paused for as long as this is the active state.
/// </summary>
public class GUIStateOptions : GUIState {
    // Use this for initialization
    void Start () {
        gameObject.SetActive(false);
    }

    public override void OnButtonTapped(GUIButton button)
    {
        if(button.name == "Back")
        {
            // Goes back to whichever state opened the options.
            owner.FSM.ChangeState(owner.FSM.LastState);
        }
    }

    /// <summary>
    /// overriden code for state entering
    /// </summary>
    /// <param name="owner">The GUI manager</param>
    public override void Enter(GUIManager owner)
    {
        base.Enter(owner);
        // Paired with the unpause in Exit.
        Singleton<PauseManager>.Instance.Pause(true);
    }

    /// <summary>
    /// overriden code for state exiting
    /// </summary>
    /// <param name="owner">The GUI manager</param>
    public override void Exit(GUIManager owner)
    {
        base.Exit(owner);
        Singleton<PauseManager>.Instance.Pause(false);
    }
}
