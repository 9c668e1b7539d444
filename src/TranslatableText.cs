/*
 * Fills the TextMesh on this object with the text TextManager returns for textID, wrapped at
 * lineLength characters.
 */
using UnityEngine;

public class TranslatableText : MonoBehaviour { 

    [SerializeField]
    public string textID;
    private TextMesh textmesh;
    [SerializeField]
    private int lineLength = 37;

    void Start()  {
        textmesh = GetComponent<TextMesh>();
        Translate();
    }

    public void Translate() {
        string text = Singleton<TextManager>.Instance.GetText(textID);
        textmesh.text = resolveTextSize(text);
    }

    /// <summary>
    /// Greedy word wrap: words are added while the line stays within lineLength, and long words are
    /// not split. With lineLength 5, "aa bb cc" builds " aa", breaks before bb, then builds "bb
    /// cc", giving "aa", a newline and "bb cc".
    /// </summary>
    public string resolveTextSize(string input)
    {
        string[] words = input.Split(' ');
        string result = string.Empty;
        string currentLine = string.Empty;

        foreach (var word in words) {
            string extendedLine = currentLine + " " + word;
            if (extendedLine.Length > lineLength) {
                result += currentLine + "\n";
                currentLine = word;
            } else {
                currentLine = extendedLine;
            }
        }
        result = result + currentLine;

        // Drops the first character, which is the first line's leading space, or the newline added
        // when the first word alone exceeds lineLength; empty input gives an empty string.
        return result.Substring(1, result.Length - 1);
    }

    /// <summary>
    /// Runs before Start on first activation, so the text is translated twice then. Later enables
    /// retranslate to pick up a language change made while the object was inactive.
    /// </summary>
    void OnEnable() {
        textmesh = GetComponent<TextMesh>();
        Translate();
    }

}
