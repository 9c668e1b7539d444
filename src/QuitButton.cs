/*
 * Shows the pressed sprite for a tenth of a second, restores the original, then quits the
 * application; Application.Quit has no effect in the Unity editor.
 */
using UnityEngine;
using System.Collections;

public class QuitButton : MonoBehaviour {

    [SerializeField]
    private Sprite onTouchSprite;

    private Sprite origSprite;

    private SpriteRenderer spriteRenderer;

    void Awake() {
        spriteRenderer = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        // Caches the sprite set in the scene so the blink can restore it.
        origSprite = spriteRenderer.sprite;
    }

    void OnMouseDown() {
        StartCoroutine(blinkButton());
    }

    IEnumerator blinkButton() {

        spriteRenderer.sprite = onTouchSprite;
        yield return new WaitForSeconds(.1f);
        spriteRenderer.sprite = origSprite;
        
        Application.Quit();
    }
}
