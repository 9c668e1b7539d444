/*
 * Menu button that plays the click sound at once and shows its pressed sprite for a tenth of a
 * second. It then restores the sprite, hides the from panel and shows the to panel.
 */
using UnityEngine;
using System.Collections;

public class SwitchStateButton : MonoBehaviour {

    [SerializeField]
    private MainMenuController from;
    [SerializeField]
    private MainMenuController to;

    [SerializeField]
    private Sprite onTouchSprite;

    private Sprite origSprite;

    private SpriteRenderer spriteRenderer;

    void Awake() {
        spriteRenderer = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        origSprite = spriteRenderer.sprite;
    }

    void OnMouseDown() {
        StartCoroutine(blinkButton());
        SoundManager.Instance.PlayClip("menu_gui", SoundGroup.GROUP.Other);
    }

    IEnumerator blinkButton() {

        spriteRenderer.sprite = onTouchSprite;
        yield return new WaitForSeconds(.1f);
        spriteRenderer.sprite = origSprite;

        // The panels swap only after the blink has finished.
        from.gameObject.SetActive(false);
        to.gameObject.SetActive(true);
    }
}
