/*
 * A clickable notebook tab. When the tapped object is this tab, it plays a page sound and jumps
 * the notebook to the page tied to its choice. The Case tab opens the first page, and the other
 * three tabs open the last three pages. MoveBack and MoveFront let other code draw the tab behind
 * or in front of the others.
 */
using UnityEngine;

public class Bookmark : MonoBehaviour
{
    public enum BookmarkChoice
    {
        Case = 1,
        Note,
        Settings,
        Tutorial
    }
    
    public BookmarkChoice bookmarkChoice;
    public Notebook notebook;

    private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start ()
    {
        Singleton<InputManager>.Instance.OnTap += Tap;
	}
    
    public void MoveBack()
    {
        spriteRenderer = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        // A sorting order of -2 draws beneath a tab that MoveFront has set to -1.
        spriteRenderer.sortingOrder = -2;
    }

    public void MoveFront()
    {
        spriteRenderer = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        spriteRenderer.sortingOrder = -1;
    }

    void Tap(GameObject target, Vector3 point, bool isGUI)
    {
        if (target == gameObject)
        {
            SoundManager.Instance.PlayClip("notebook_page", SoundGroup.GROUP.Other, null);
            switch (bookmarkChoice)
            {
                // Note, Settings and Tutorial count back from the end of the page list; with 10
                // pages they open pages 7, 8 and 9.
                case BookmarkChoice.Case: notebook.SetPage(0);
                break;
                case BookmarkChoice.Note: notebook.SetPage(notebook.pageList.Count - 3);
                break;
                case BookmarkChoice.Settings: notebook.SetPage(notebook.pageList.Count - 2);
                break;
                case BookmarkChoice.Tutorial: notebook.SetPage(notebook.pageList.Count - 1);
                break;
            }
        }
    }
}
