using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class DialogueButton : MonoBehaviour
{
    private int optionIndex;
    private DialogueGUI dialogueGUI;
    private TextMesh textMesh;

    [SerializeField]
    private GameObject background;
    private Vector3 defaultPosition;

    public Sprite defaultSprite;
    public Sprite chosenSprite;
    public Sprite greySprite;
    SpriteRenderer spriteRenderer;

    /// <summary>
    /// Needs a DialogueGUI on the parent and InputManager ready, because the tap handler is
    /// subscribed here.
    /// </summary>
    public void Awake()
    {
        dialogueGUI = transform.parent.GetComponent<DialogueGUI>();
        textMesh = GetComponent<TextMesh>();
        defaultPosition = transform.position;
        if (background != null)
        {
            background.renderer.enabled = false;
            spriteRenderer = background.GetComponent<SpriteRenderer>();
        }
        InputManager.Instance.OnTap += HandleInputManagerInstanceOnTap;
    }

    // Only a manager that lives on is told; Instance would make a new one during a scene change.
    public void OnDestroy()
    {
        InputManager input = FindObjectOfType(typeof(InputManager)) as InputManager;
        if (input != null)
        {
            input.OnTap -= HandleInputManagerInstanceOnTap;
        }
    }

    public void OnDisable()
    {
        if (background != null)
        {
            background.renderer.enabled = false;
        }
    }

    public void OnEnable()
    {
        if (background != null)
        {
            background.renderer.enabled = true;
        }
    }
	
    /// <summary>
    /// Option buttons anchor at the bottom unless the wrapped text has several lines; a gray text
    /// color picks the grey background.
    /// </summary>
    public void SetText(int index, DialogueTree.TextFormat textFormat)
    {
		//If not the main dialogue, change the anchor
        if(this.name != "Main Dialogue")
        {
            textMesh.anchor = TextAnchor.LowerCenter;
        }

        if (background != null)
        {
            background.GetComponent<SpriteRenderer>().sprite = textFormat.color == Color.gray ? greySprite : defaultSprite;
        }
        optionIndex = index;
		//Set the text based on the given textFormat object
		if (textMesh == null)
        {
            textMesh = GetComponent<TextMesh>();
        }        
		textMesh.text = textFormat.text;
        textMesh.text = ResolveTextSize(textFormat.text, this.name == "Main Dialogue" ? 57 : 40);
        if (textMesh.text.Any(e => e == '\n') && this.name != "Main Dialogue")
        {
            textMesh.anchor = TextAnchor.MiddleCenter;
        }
        textMesh.color = textFormat.color;
    }

    /// <summary>
    /// Greedy word wrap, for example with lineLength 10, "aa bb cc dd" gives " aa bb cc\n dd\n".
    /// Each line starts with a space, and the result always ends with "\n".
    /// </summary>
    private string ResolveTextSize(string input, int lineLength)
    {
        //Split the lines by newline, as TextMesh does not clip these off
        string[] paragraphs = input.Split("\n"[0]);

        //Value to be returned when function finishes
        string formattedString = String.Empty;

        //Go through each line
        foreach (string paragraph in paragraphs)
        {
            //Split nth line into words so don't cut any off half way
            string[] words = paragraph.Split(" "[0]);

            //nth line of text
            string currentLine = String.Empty;

            //Go through each word in the text
            foreach (string word in words)
            {
                //Add nth word to the line being worked on
                string extendedLine = currentLine + " " + word;

                //If the line would exceed the max line length
                //Add a newline and start a new line with this word
                if (extendedLine.Length > lineLength)
                {
                    formattedString += currentLine + "\n ";

                    currentLine = word;
                }

                //Otherwise keep the extended line
                else
                {
                    currentLine = extendedLine;
                }
            }
            //Each time a line is finished, append it to the formatted string
            formattedString += currentLine + "\n";
        }
        return formattedString;
    }

    /// <summary>
    /// Reacts only to GUI taps on this button; with a background, the answer is sent after the
    /// flicker.
    /// </summary>
    void HandleInputManagerInstanceOnTap(GameObject go, Vector3 v, bool onGui)
    {
        if (onGui && go == gameObject)
        {
            if (background != null)
            {
                StartCoroutine(FlickerGUI());
            }
            else
            {
                dialogueGUI.DialogueAnswer(optionIndex);
            }
        }
    }

    /// <summary>
    /// Shows the chosen sprite with red text for 0.1 s, then hides the background before reporting the
    /// answer.
    /// </summary>
    IEnumerator FlickerGUI()
    {
        spriteRenderer.sprite = chosenSprite;
        textMesh.color = new Color(177.0f / 255.0f, 31 / 255.0f, 31 / 255.0f);
        yield return new WaitForSeconds(0.1f);

        spriteRenderer.sprite = defaultSprite;
        background.renderer.enabled = false;

        dialogueGUI.DialogueAnswer(optionIndex);
    }
}
