/*
 * Loads the script file for the current language from Resources into a key-to-text dictionary, and
 * serves text by key. Each non-blank line not starting with "#" is split at its first space:
 * "intro_01 Hello there" maps "intro_01" to "Hello there". The first occurrence of a key wins, and
 * later ones only log a warning. GetText falls back to "Missing Text!" for null or unknown keys.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


public class TextManager : Singleton<TextManager>
{
    public enum Languages { English, Danish };

    public TextManager () {}


    private const string englishTextFile = "english-script";
    private const string danishTextFile = "danish-script";
    
    private Dictionary<string, string> scriptDictionary;

    [SerializeField]
    private Languages currentLanguage = InformationManager.Instance.Language;

    void Awake()
    {
        // The language is read again here before loading, so the script matches InformationManager
        // when the component wakes.
        currentLanguage = InformationManager.Instance.Language;
        loadScript();
    }

    private void loadScript()
    {
        scriptDictionary = new Dictionary<string, string>();

        TextAsset textAsset = currentLanguage == Languages.Danish ? Resources.Load(danishTextFile) as TextAsset : Resources.Load(englishTextFile) as TextAsset;

        string[] lines = textAsset.text.Split(new char[] {'\n'});

        foreach (string s in lines) {
            // Trim also strips a trailing carriage return, so files with Windows line endings
            // still give clean keys.
            string sTrimmed = s.Trim();
            if (sTrimmed.StartsWith("#") || sTrimmed.Length < 1)
                continue;

            // Splits at the first space into key and text; a key alone has an empty text.
            string[] lineResult = sTrimmed.Split(new char[] {' '}, 2);
            if (!scriptDictionary.ContainsKey(lineResult[0])) {
                scriptDictionary.Add(lineResult[0], lineResult.Length > 1 ? lineResult[1] : string.Empty);
            } else {
                Debug.LogWarning("There's a double key in the language script " + currentLanguage + ", key: " + lineResult[0]);
            }
        }
    }

    public string GetText(string id)
    {
        string text = "Missing Text!";

        if (id != null && scriptDictionary != null && scriptDictionary.ContainsKey(id))
        {
            text = scriptDictionary[id];
        }

        return text;
    }
    public void pickLanguage(Languages newLanguage)
    {
        // Choosing the current language again skips the reload.
        if(newLanguage == currentLanguage) return;

        currentLanguage = newLanguage;
        loadScript();
    }
}
