/*
 * Settings panel that loads the stored sound and language settings into its button groups, then
 * writes each later change back through InformationManager.
 */
using UnityEngine;

public class SettingsMenuController : MainMenuController {

    public ToggleButtonController musicbuttons;
    public LanguageButtonController languageButtons;

    void Start() {

        musicbuttons.Initialize(Singleton<InformationManager>.Instance.SoundOn);
        languageButtons.Initialize(Singleton<InformationManager>.Instance.Language);
        
        musicbuttons.OnButtonStateChanged += SoundChanged;
        languageButtons.OnButtonStateChanged += LanguageChanged;
        
		// Hides the panel once it is set up. Start does not run again when a SwitchStateButton
		// reactivates the panel, so this setup and the subscriptions happen only once.
		gameObject.SetActive(false);
    }

    private void SoundChanged(bool on) {
        Singleton<InformationManager>.Instance.SoundOn = on;
    }

    private void LanguageChanged(TextManager.Languages language) {
        Singleton<InformationManager>.Instance.Language = language;
    }
}
