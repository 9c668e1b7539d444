/*
 * Shows one language choice as a sprite that swaps between an activated and a not-activated image.
 * A tap is forwarded to the LanguageButtonController given in Initialize, and then the menu sound
 * plays.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour {

    public TextManager.Languages type;

    public Sprite ActivatedSprite;
    public Sprite notActivatedSprite;

    private LanguageButtonController controller;
    private SpriteRenderer spriteRenderer;

    public void Awake() {
        spriteRenderer = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
    }

    /// <summary>
    /// Must run before any tap, because OnMouseDown calls into controller.
    /// </summary>
    public void Initialize(LanguageButtonController controller) {
        this.controller = controller;
    }

    public void SetState(bool state) {
        if (state) {
            spriteRenderer.sprite = ActivatedSprite;
        }
        else if (!state) {
            spriteRenderer.sprite = notActivatedSprite;
        }
    }

    public void OnMouseDown() {
        controller.ButtonTapped(type);
        SoundManager.Instance.PlayClip("menu_gui", SoundGroup.GROUP.Other);
    }

}
