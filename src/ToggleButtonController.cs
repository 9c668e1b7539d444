/*
 * Drives an On and an Off ToggleButton, found among its children, as a sound switch. Initialize
 * links both buttons and applies the starting state. A tap updates both sprites and
 * SoundManager.IsSoundOn, then raises OnButtonStateChanged with the new value.
 */
using UnityEngine;

public class ToggleButtonController : MonoBehaviour {
    public delegate void OnButtonStateChangedDelegate(bool state);

    public enum ToggleButtonType {
        On,
        Off
    };

    public event OnButtonStateChangedDelegate OnButtonStateChanged;

    private ToggleButton Onbutton;
    private ToggleButton Offbutton;

    private bool state;

    public void Initialize(bool initialState) {
        state = initialState;

        ToggleButton[] buttons = GetComponentsInChildren<ToggleButton>();
        // If several children share a type, the last one found is kept. Both types must be
        // present, because SetOn and SetOff use both buttons.
        foreach (ToggleButton button in buttons) {
            button.Initialize(this);
            if (button.type == ToggleButtonType.Off) {
                Offbutton = button;
            }
            if (button.type == ToggleButtonType.On) {
                Onbutton = button;
            }
        }

        if (initialState) {
            SetOn();
        }
        else {
            SetOff();
        }
    }

    /// <summary>
    /// Tapping the button that is already active still raises the event with the same value.
    /// </summary>
    public void ButtonTapped(ToggleButtonType type) {
        if (type == ToggleButtonType.Off) {
            SetOff();
            if (OnButtonStateChanged != null) {
                OnButtonStateChanged(false);
            }
        }
        else if (type == ToggleButtonType.On) {
            SetOn();
            if (OnButtonStateChanged != null) {
                OnButtonStateChanged(true);
            }
        }
    }

    private void SetOn() {
        Onbutton.SetState(true);
        Offbutton.SetState(false);
        SoundManager.Instance.IsSoundOn = true;
    }

    private void SetOff() {
        Onbutton.SetState(false);
        Offbutton.SetState(true);
        SoundManager.Instance.IsSoundOn = false;
    }
}
