/*
 * Manages the LanguageButtons under this object so that only those matching the selected language
 * look activated. Initialize collects the buttons and links them back to this controller. A tap
 * raises OnButtonStateChanged with the tapped language and then refreshes every button.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageButtonController : MonoBehaviour {
    public delegate void OnButtonStateChangedDelegate(TextManager.Languages language);

    public event OnButtonStateChangedDelegate OnButtonStateChanged;

    private List<LanguageButton> buttons;

    public void Initialize(TextManager.Languages type) {

        // Buttons are gathered only here, so Refresh needs Initialize to have run first and
        // ignores buttons added later.
        buttons = new List<LanguageButton>(GetComponentsInChildren<LanguageButton>());
        foreach (LanguageButton btn in buttons) {
            btn.Initialize(this);
            if (btn.type == type) {
                btn.SetState(true);
            }
            else {
                btn.SetState(false);
            }
        }
    }

    public void ButtonTapped(TextManager.Languages type) {
        if (OnButtonStateChanged != null) {
            OnButtonStateChanged(type);
        }
        Refresh(type);
    }

    void Refresh(TextManager.Languages language) {
        foreach (LanguageButton button in buttons) {
            if (language == button.type) {
                button.SetState(true);
            }
            else {
                button.SetState(false);
            }
        }
    }
}
