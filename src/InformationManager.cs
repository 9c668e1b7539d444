/*
 * Keeps a true/false flag for each story event and exposes the sound and language settings stored
 * in PlayerPrefs. Start fills the event log with every enum value set to false. Setting Language
 * also retranslates the text on screen.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InformationManager : Singleton<InformationManager> {
    public enum InformationEvent
    {
        TurtleClicked,
        BunnyMolested,
        BeaverInReception,
        ClueThreeRetrieved,
        ClueTrashcanRetrieved,
        KnowAboutTurtlesDrugs,
        HasDrugs,
        TalkedToRat,
        FirstTimeInFoxRoom,
        ReceivedLastClue,
        ReceptionDoorLocked,
        TalkedToTurtleD1,
        PickedUpFeathersAndClue,
        PictureTakenForPig,
    }

    /// <summary>
    /// Stays empty until Start runs, so reading a key before then throws KeyNotFoundException.
    /// </summary>
    [HideInInspector]
    public Dictionary<InformationEvent, bool> eventLog = new Dictionary<InformationEvent, bool>();

    public const string SOUND_KEY = "sfx";
    public const string LANG_KEY = "language";

    void Start() {
        // Keeps the screen from sleeping during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        foreach (InformationEvent e in Enum.GetValues(typeof(InformationEvent)))
        {
            eventLog.Add(e, false);
        }
    }

    public bool SoundOn 
    {
        // The default is 1, so sound is on when nothing was saved; any nonzero value counts as on.
        get { return PlayerPrefs.GetInt(SOUND_KEY, 1) == 0 ? false : true; }
        set { PlayerPrefs.SetInt(SOUND_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public TextManager.Languages Language 
    {
        // With nothing saved, this gives the Languages member whose value is 0.
        get { return (TextManager.Languages)PlayerPrefs.GetInt(LANG_KEY, 0); }
        set { PlayerPrefs.SetInt(LANG_KEY, (int)value); Singleton<TextManager>.Instance.pickLanguage(value); 
            // FindObjectsOfType skips inactive objects; TranslatableText catches up on those by
            // retranslating in OnEnable.
            var translatabletexts = FindObjectsOfType(typeof(TranslatableText)) as TranslatableText[];
            foreach (TranslatableText t in translatabletexts) {
                t.Translate();
            }
            PlayerPrefs.Save(); }
    }
}
