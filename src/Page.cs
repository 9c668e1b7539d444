/*
 * Notebook page that lays out up to eight clue entries in two columns of four. Each entry is a
 * copy of a node container prefab, and its text is wrapped by resolveTextSize to lineLength, which
 * Notebook sets before each Add. Once the eighth entry is stored, the page sets newPageCreated and
 * inserts a new empty Page into the parent Notebook's pageList at index Count-2. The new page ends
 * up at index Count-3, which is where Notebook.Add turns next. The layout cursor GposX/GposY
 * belongs to each page instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Represents a notebook page.
/// </summary>
public class Page : MonoBehaviour
{
	/// <summary>
	/// List of notebook entries.
	/// </summary>
    public List<TextMesh> textMeshes;
    public List<Texture2D> texList;

    /// <summary>
    /// Holds the prefab references passed in, not the copies. Its count drives both the column
    /// switch and the eight-entry limit, and TextIDList grows alongside it.
    /// </summary>
    public List<GameObject> nodeContainerList;
    public List<string> TextIDList;
    /// <summary>
    /// Maximum characters per line in resolveTextSize. Notebook sets it to 51 for plain text and 37
    /// for entries with a picture.
    /// </summary>
    public int lineLength = 30;
    /// <summary>
    /// Read by Notebook.Add to jump to the newest page once this one is full.
    /// </summary>
    public bool newPageCreated = false;

	Transform notebook;
    /// <summary>
    /// World-space cursor for the next entry. The first column starts at (-510, 50) and each entry
    /// moves it down by 30.
    /// </summary>
    float GposX = -510;
    float GposY = 50;

    // Use this for initialization
    void Start()
    {
        notebook = this.transform.parent;
    }

	/// <summary>
	/// Show this page.
	/// </summary>
	public void Activate()
    {
        this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hide this page.
	/// </summary>
	public void DeActivate()
    {
        this.gameObject.SetActive(false);
	}
	
    public void Add(GameObject nodeContainer, string text, string TextID)
    {
        GUIManager.Instance.StateGUIPlaying.ReceivedClue();

        // Once eight entries are stored, further entries are not added to this page.
        if (nodeContainerList.Count < 8)
        {
            // The entry is recorded even when nodeContainer is null, so a null entry still counts
            // toward eight and still moves the cursor.
            nodeContainerList.Add(nodeContainer);
            TextIDList.Add(TextID);

            if (nodeContainer != null)
            {
                //instantiate node Container
                nodeContainer = Instantiate(nodeContainer, new Vector3(GposX,GposY,3), Quaternion.identity) as GameObject;
                nodeContainer.transform.parent = this.transform;
                for(int i = 0; i < nodeContainer.transform.childCount; ++i)
                {
                    if (nodeContainer.transform.GetChild(i).name == "Text")
                    {
                        nodeContainer.transform.GetChild(i).GetComponent<TextMesh>().text =
                            resolveTextSize(text);
                        Debug.Log(resolveTextSize(text));
                        Debug.Log(nodeContainer.transform.GetChild(i).GetComponent<TextMesh>().text);
                    }
                }
            }
            

            //move down for next clue
            if (nodeContainerList.Count == 4)
            {
                // After the fourth entry, the cursor moves to the second column. Y is reset to 80,
                // so after the -30 below, entry five sits at y 50, level with entry one (entries
                // one to four sit at 50, 20, -10 and -40).
                GposX = -380;
                GposY = 80;
            }


            GposY -= 30;
        }


        //create New Page if 8 entries reached
        if (nodeContainerList.Count == 8)
        {
            // This check is outside the branch above, so it runs right after the eighth entry is
            // stored. The new page starts empty.
            newPageCreated = true;
            createNewPage(nodeContainer, text);
        }
    }


    public void Add(GameObject nodeContainer, string text, Texture2D tex, string TextID)
    {
        GUIManager.Instance.StateGUIPlaying.ReceivedClue();

        if (nodeContainerList.Count < 8)
        {
            nodeContainerList.Add(nodeContainer);
            TextIDList.Add(TextID);

            if (nodeContainer != null)
            {
                //instantiate node Container
                nodeContainer = Instantiate(nodeContainer, new Vector3(GposX, GposY, 3), Quaternion.identity) as GameObject;
                nodeContainer.transform.parent = this.transform;
                for (int i = 0; i < nodeContainer.transform.childCount; ++i)
                {
                    if (nodeContainer.transform.GetChild(i).name == "Text")
                    {
                        nodeContainer.transform.GetChild(i).GetComponent<TextMesh>().text = resolveTextSize(text);
                    }
                    if (nodeContainer.transform.GetChild(i).name == "Pic")
                    {
                        // Puts the given texture on the main material of the child named "Pic".
                        nodeContainer.transform.GetChild(i).renderer.material.mainTexture = tex;
                    }
                }
            }

            //move down for next clue
            if (nodeContainerList.Count == 4)
            {
                GposX = -380;
                GposY = 80;
            }

            GposY -= 30;
        }


        //create New Page if 8 entries reached
        if (nodeContainerList.Count == 8)
        {
            newPageCreated = true;
            createNewPage(nodeContainer, text, tex);
        }
    }

    void createNewPage(GameObject nodeContainer, string text)
    {
        GameObject newPageObject = new GameObject("newPageObject");
        notebook = this.transform.parent;
        // Adds the component by name. The new page's Start will later set its own notebook field.
        Page newPage = (Page)newPageObject.AddComponent("Page");
        newPageObject.layer = LayerMask.NameToLayer("GUI");
        newPageObject.transform.parent = notebook.transform;

        newPageObject.transform.localScale = new Vector3(1, 1, 1);
        // Pushes the new page one unit further along z.
        newPageObject.transform.position += new Vector3(0, 0, 1);

        Notebook noteb = notebook.GetComponent<Notebook>();
        // Inserting before the last two pages keeps them at the end of the list, which Notebook
        // uses for bookmarks and the tutorial page.
        noteb.pageList.Insert(noteb.pageList.Count - 2, newPage);
        // Gives the new page its own empty lists, so its Add can count and append entries.
        newPage.nodeContainerList = newGameObjectList();
        newPage.TextIDList = newTextIDList();
    }

    /// <summary>
    /// Follows the same steps as the text-only overload.
    /// </summary>
    void createNewPage(GameObject nodeContainer, string text, Texture2D tex)
    {
        GameObject newPageObject = new GameObject("newPageObject");
        notebook = this.transform.parent;
        Page newPage = (Page)newPageObject.AddComponent("Page");
        newPageObject.layer = LayerMask.NameToLayer("GUI");
        newPageObject.transform.parent = notebook.transform;

        newPageObject.transform.localScale = new Vector3(1, 1, 1);
        newPageObject.transform.position += new Vector3(0, 0, 1);

        Notebook noteb = notebook.GetComponent<Notebook>();
        noteb.pageList.Insert(noteb.pageList.Count - 2, newPage);
        newPage.nodeContainerList = newGameObjectList();
        newPage.TextIDList = newTextIDList();
    }

    List<GameObject> newGameObjectList()
    {
        return new List<GameObject>();
    }

    List<string> newTextIDList()
    {
        return new List<string>();
    }
    
    //control the size of the notebook text
    public string resolveTextSize(string input)
    {
        // Greedy word wrap on single spaces. Each word is tried with a leading space, so the first
        // line starts with a space that the final Substring drops.
        char[] separators = { ' ' };

        string[] splitStr = input.Split(separators);

        string wrappedText = string.Empty;
        string wordBlock = string.Empty;

        foreach (string word in splitStr)
        {
            string testBlock = wordBlock + " " + word;

            // For example, with lineLength 10 and "aa bb cccccc", the text becomes " aa
            // bb\ncccccc" and is returned as "aa bb\ncccccc".
            if (testBlock.Length > lineLength)
            {
                // If the first word alone is too long, the result only gains a "\n" here, which
                // Substring(1) then removes.
                wrappedText += wordBlock + "\n";
                wordBlock = word;
            }
            else
            {
                wordBlock = testBlock;
            }
        }
        wrappedText += wordBlock;

        // For empty input the result is " ", so this returns an empty string.
        return wrappedText.Substring(1, wrappedText.Length - 1);
    }
}
