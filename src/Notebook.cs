using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents the notebook.
/// </summary>
public class Notebook : MonoBehaviour
{
	/// <summary>
	/// List of pages in the notebook.
	/// </summary>
	public List<Page> pageList;
	/// <summary>
	/// Page set up with text for the start page.
	/// </summary>
	public Page startPage;
	/// <summary>
	/// Page set up with tutorial.
	/// </summary>
	public Page tutorialPage;
	/// <summary>
	/// Page set up with settings.
	/// </summary>
	public Page settingsPage;

    /// <summary>
    /// Will get triggered after the notebook is initialised.
    /// </summary>
    [SerializeField]
    private Action ActionAfterInit;

	private Page currentPage;
    private bool check = true;
    private float startSwipePositionX;
    private SpriteRenderer spriteRenderer;

	/// <summary>
	/// Background graphic for the start page.
	/// </summary>
	public Sprite startPageSprite;
	/// <summary>
	/// Background graphic for normal pages.
	/// </summary>
	public Sprite normalPageSprite;
	/// <summary>
	/// Background graphic for the tutorial page.
	/// </summary>
	public Sprite tutorialPageSprite;
	/// <summary>
	/// Background graphic for the settings page.
	/// </summary>
	public Sprite settingsPageSprite;
	
    /// <summary>
    /// The exclamation mark that symbolises the new punzle bits found
    /// </summary>
    public ShowExclamationMark ExclamationMark;

    /// <summary>
    /// List of the textures that are associated with specific quests
    /// </summary>
    public List<GameObject> pictureTextures;
    /// <summary>
    /// Boolean to determine if each individual picture has been found
    /// </summary>
    [HideInInspector]
    public bool picture1;
    [HideInInspector]
    public bool picture2;
    [HideInInspector]
    public bool picture3;
    [HideInInspector]
    public bool picture4;

	/// <summary>
	/// List of bookmarks.
	/// </summary>
    public List<Bookmark> bookmarkList;

    /// <summary>
    /// Initializes the notebook.
    /// </summary>
    public void Initialize()
    {
        TextManager.Languages language;
        language = InformationManager.Instance.Language;


        // Fetched before setTexturePageBackground, which writes to it.
        this.spriteRenderer = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		foreach (Page page in pageList)
		{
			page.DeActivate();
		}

		// Every bookmark goes back first so only bookmark 0 is in front, matching the start page
		// shown below.
		for(int i=0; i < bookmarkList.Count; i++)
        {
            bookmarkList.ElementAt(i).MoveBack();
        }
        bookmarkList.ElementAt(0).MoveFront();

        // The tutorial page is always the last page in the list, whatever the inspector holds, so
        // pages inserted before the last two never become it.
        tutorialPage = pageList.ElementAt(pageList.Count - 1);
		startPage.Activate();
		currentPage = startPage;
		setTexturePageBackground();
        // Calling Initialize a second time adds these handlers again, so each swipe or tap would
        // be handled twice.
        InputManager.Instance.OnSwipeStart += this.SwipeStarted;
        InputManager.Instance.OnSwipeOngoing += this.SwipeOngoing;
        InputManager.Instance.OnSwipeEnd += this.SwipeEnded;
        InputManager.Instance.OnTap += this.Tap;

        initializePictures();
        showPictures();
        // This runs after showPictures, so the mark starts hidden even when pictures are already
        // found.
        ExclamationMark.Show(false);

        ActionAfterInit.Triggered(null);
    }

    // Only a manager that lives on is told; Instance would make a new one during a scene change.
    void OnDestroy()
    {
        InputManager input = FindObjectOfType(typeof(InputManager)) as InputManager;
        if (input != null)
        {
            input.OnSwipeStart -= this.SwipeStarted;
            input.OnSwipeOngoing -= this.SwipeOngoing;
            input.OnSwipeEnd -= this.SwipeEnded;
            input.OnTap -= this.Tap;
        }
    }

    /// <summary>
    /// Initialises the assigned picture textures so that they are not yet visible
    /// </summary>
    private void initializePictures()
    {
        foreach (GameObject picture in pictureTextures)
        {
            picture.SetActive(false);
        }
    }

    /// <summary>
    /// Displays the individual picture textures if the according quest piece has been found by the player
    /// </summary>
    public void showPictures()
    {
        // pictureTextures needs at least four entries. Each found piece turns to page 0.
        if (picture1)
        {
            pictureTextures.ElementAt(0).SetActive(true);
            ExclamationMark.Show(true);
            currentPage = SetPage(0); //webpage
        }
        if (picture2)
        {
            pictureTextures.ElementAt(1).SetActive(true);
            ExclamationMark.Show(true);
            currentPage = SetPage(0); //female body
        }
        if (picture3)
        {
            pictureTextures.ElementAt(2).SetActive(true);
            ExclamationMark.Show(true);
            currentPage = SetPage(0); //male body
        }
        if (picture4)
        {
            // The fourth piece only turns to page 0 once all four are found.
            if (picture1 && picture2 && picture3 && picture4)
            {
                currentPage = SetPage(0);
            }
            pictureTextures.ElementAt(3).SetActive(true);
            ExclamationMark.Show(true);
        }

        // This is shown even when no picture flag is set.
        ExclamationMark.Show(true);
    }
	
	/// <summary>
	/// Add text to the notebook.
	/// </summary>
	/// <param name="text">Text to add to the notebook.</param>
	public void Add(GameObject nodeContainer, string text, string TextID)
    {
        //if there are only maximal two pages
        if (currentPage == pageList.ElementAt(pageList.Count - 1) ||
            currentPage == pageList.ElementAt(pageList.Count - 2) ||
            currentPage == pageList.ElementAt(0))
        {
           // The start page and the last two pages take no entries, so clues go to page 1, the
           // first clue page.
           currentPage = SetPage(1);
        }

        //if current Page is already full -> turn to the last page
        if (currentPage.newPageCreated)
        {
            // New pages are inserted at Count - 2, so Count - 3 is the newest clue page. For
            // example, with 4 pages, page 1 fills, a page is inserted at 2, Count becomes 5, and 5
            // - 3 = 2.
            currentPage = SetPage(pageList.Count-3);
        }

        ExclamationMark.Show(true);

        // This must be set before Add, because the wrapping reads it. Entries without a picture
        // wrap at 51 characters.
        currentPage.lineLength = 51;
        currentPage.Add(nodeContainer, text, TextID);
	}

    /// <summary>
    /// Add text and picture to the notebook.
    /// </summary>
    /// <param name="text">Text to add to the notebook.</param>
    public void AddWithPicture(GameObject nodeContainer, string text, Texture2D tex, string TextID)
    {
        //if there are only maximal two pages
        if (currentPage == pageList.ElementAt(pageList.Count - 1) ||
            currentPage == pageList.ElementAt(pageList.Count - 2) ||
            currentPage == pageList.ElementAt(0))
        {
            currentPage = SetPage(1);
        }

        //if current Page is already full -> turn to the last page
        if (currentPage.newPageCreated)
        {
            currentPage = SetPage(pageList.Count - 3);
        }

        ExclamationMark.Show(true);

        // Entries that share space with a picture wrap at 37 characters.
        currentPage.lineLength = 37;
        currentPage.Add(nodeContainer, text, tex, TextID);
    }

    private void SwipeStarted(GameObject target, Vector3 point, bool isGUI)
    {
        // Swipes count only in the in-game menu state and only when they start on the GUI.
        if (GUIManager.Instance.FSM.CurrentState == GUIManager.Instance.StateGUIIngameMenu && isGUI)
        {
            this.startSwipePositionX = Input.mousePosition.x;
        }
    }

    private void SwipeOngoing(GameObject target, Vector3 point, bool isGUI)
    {
    }

    private void SwipeEnded(GameObject target, Vector3 point, bool isGUI)
    {
        if (GUIManager.Instance.FSM.CurrentState == GUIManager.Instance.StateGUIIngameMenu && isGUI)
        {
            float deltaMoveX = this.startSwipePositionX - Input.mousePosition.x;
            // Screen x grows to the right, so a negative delta means the finger moved right. A
            // zero delta turns to the next page.
            if (deltaMoveX < 0) //swipe from left to right
            {
                PreviousPage();
            }
            else //swipe from right to left
            {
                NextPage();
            }
        }
    }

    private void Tap(GameObject target, Vector3 point, bool isGUI)
    {
        if (target == this.gameObject)
        {
            SoundManager.Instance.PlayClip("menu_gui", SoundGroup.GROUP.Other, null);
        }
    }
	
	/// <summary>
	/// Show the next page.
	/// </summary>
	public void NextPage()
    {
		Page prevPage = currentPage;

        currentPage.DeActivate();

		currentPage = Next(currentPage);

		// Next and Previous return the same page at either end, so the sound plays only on a real
		// turn.
		if(prevPage != currentPage)
		{
			SoundManager.Instance.PlayClip("notebook_page", SoundGroup.GROUP.Other, null);
		}

		currentPage.Activate();
		SetCurrentBookmark();
		setTexturePageBackground();
	}

	/// <summary>
	/// Show the previous page.
	/// </summary>
	public void PreviousPage()
    {
		Page prevPage = currentPage;

        currentPage.DeActivate();

		currentPage = Previous(currentPage);

		if(prevPage != currentPage)
		{
			SoundManager.Instance.PlayClip("notebook_page", SoundGroup.GROUP.Other, null);
		}

		currentPage.Activate();
		SetCurrentBookmark();
		setTexturePageBackground();
	}

	/// <summary>
	/// Gets the next page.
	/// </summary>
	/// <returns>Next page.</returns>
	/// <param name="current">Page to start to page search by.</param>
	public Page Next(Page current)
    {
		// A page that is not in the list gives -1 here, so Next returns page 0.
		int index = pageList.IndexOf(current);

		if(index < pageList.Count-1)
		{
			return pageList.ElementAt(index + 1);
		}
		return current;
	}

	/// <summary>
	/// Gets the previous page.
	/// </summary>
	/// <returns>Previous page.</returns>
	/// <param name="current">Page to start to page search by.</param>
	public Page Previous(Page current)
    {
		int index = pageList.IndexOf(current);
		
		// A page that is not in the list gives -1, so it stays where it is.
		if(index >= 1)
            return pageList.ElementAt(index - 1);
        return current;
	}

    /// <summary>
    /// Gets a page at a given index.
    /// </summary>
    /// <returns>Selected page.</returns>
    public Page SetPage(int index)
    {
        // ElementAt throws for an index out of range. This check only catches a null or destroyed
        // entry.
        if (pageList.ElementAt(index) != null)
        {
            currentPage.DeActivate();

            currentPage = pageList.ElementAt(index);

            currentPage.Activate();
            SetCurrentBookmark();
            setTexturePageBackground();
            return currentPage;
        }
        else
        {
            return currentPage;
        }
    }

	private void setTexturePageBackground()
	{
        // If one page is more than one of these, the earlier branch wins.
        if (currentPage == tutorialPage)
			spriteRenderer.sprite = tutorialPageSprite;
		else if(currentPage == settingsPage)
			spriteRenderer.sprite = settingsPageSprite;
		else if(currentPage == startPage)
			spriteRenderer.sprite = startPageSprite;
		else
			spriteRenderer.sprite = normalPageSprite;
	}

	/// <summary>
	/// Sets the visibility of all bookmarks based on which page is shown.
	/// </summary>
	public void SetCurrentBookmark()
    {
        // This assumes exactly four bookmarks. Bookmark 0 is for the start page, 3 for the last
        // page, 2 for the second-to-last page, and 1 for every clue page.
        if (currentPage == pageList.ElementAt(0))
        {
            bookmarkList.ElementAt(0).MoveFront();
            for (int i = 1; i < bookmarkList.Count; i++)
            {
                bookmarkList.ElementAt(i).MoveBack();
            }
        }
        else if (currentPage == pageList.ElementAt(pageList.Count - 1))
        {
            bookmarkList.ElementAt(3).MoveFront();
            // This moves back all bookmarks but the last, which must be bookmark 3.
            for (int i = 0; i < bookmarkList.Count-1; i++)
            {
                bookmarkList.ElementAt(i).MoveBack();
            }
        }
        else if (currentPage == pageList.ElementAt(pageList.Count - 2))
        {
            bookmarkList.ElementAt(2).MoveFront();
            bookmarkList.ElementAt(0).MoveBack();
            bookmarkList.ElementAt(3).MoveBack();
            bookmarkList.ElementAt(1).MoveBack();
        }
        else
        {
            bookmarkList.ElementAt(1).MoveFront();
            bookmarkList.ElementAt(0).MoveBack();
            bookmarkList.ElementAt(3).MoveBack();
            bookmarkList.ElementAt(2).MoveBack();
        }
    }

    public void Hint()
    {
    }

    public void Close()
    {
    }


}
