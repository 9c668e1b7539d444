using UnityEngine;

/// <summary>
/// Main menu state. It is visible only while it is the current GUI state.
/// </summary>
public class GUIStateMainMenu : GUIState
{
    // Use this for initialization
    void Start () {
        // Hidden at startup; Enter shows it when the FSM switches here.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// overriden code for state entering
    /// </summary>
    /// <param name="owner">The GUI manager</param>
    public override void Enter(GUIManager owner)
    {
        base.Enter(owner);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// code to update at every frame (if applicable)
    /// </summary>
    /// <param name="owner">The optional owning manager</param>
    public override void UpdateState(GUIManager owner)
    {
        base.UpdateState(owner);
    }

    /// <summary>
    /// overriden code for state exiting
    /// </summary>
    /// <param name="owner">The GUI manager</param>
    public override void Exit(GUIManager owner)
    {
        base.Exit(owner);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// event for when a button is pressed;
    /// </summary>
    /// <param name="button">The button that has been pressed</param>
    public override void OnButtonTapped(GUIButton button)
    {
        // Buttons are matched by GameObject name, so renaming "Quit", "Options" or "Play" in the
        // scene stops that button from doing anything.
        if(button.name == "Quit")
        {
            Application.Quit();
        } 
        else if(button.name == "Options")
        {
            owner.FSM.ChangeState(owner.StateGUIOptions);
        }
        else if(button.name == "Play")
        {
            owner.FSM.ChangeState(owner.StateGUIPlaying);
        }
        
    }
}
