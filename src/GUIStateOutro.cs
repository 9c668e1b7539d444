using UnityEngine;

/// <summary>
/// Final screen. Button taps do nothing while it is shown.
/// </summary>
public class GUIStateOutro : GUIState {
    // Use this for initialization
    void Start () {
        // Hidden until the FSM enters this state.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// event for when a button is pressed;
    /// </summary>
    /// <param name="button">The button that has been pressed</param>
    public override void OnButtonTapped(GUIButton button)
    {
        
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
    /// overriden code for state exiting
    /// </summary>
    /// <param name="owner">The GUI manager</param>
    public override void Exit(GUIManager owner)
    {
        base.Exit(owner);
    }
}
