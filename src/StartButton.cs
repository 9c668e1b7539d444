/*
 * On a tap, shows the pressed sprite and asks the FoxMenuController on the parent object to start
 * the game; the sprite is not changed back.
 */
using UnityEngine;

public class StartButton : MonoBehaviour {

    private FoxMenuController controller;

    [SerializeField]
    private Sprite defaultButton;
    [SerializeField]
    private Sprite pressedButton;
    private SpriteRenderer spriteRenderer;

    void Start() {
        controller = transform.parent.GetComponent<FoxMenuController>();
        spriteRenderer = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
    }

    void OnMouseDown() {

        spriteRenderer.sprite = pressedButton;

        controller.StartGame();
    }
}
