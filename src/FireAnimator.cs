/*
 * Plays a random sequence of fire clips on the Animator. After waiting whenToStart seconds,
 * OnEnable's coroutine plays the clip at currentAnimation. Each waitForAnimationEnd then waits
 * that clip's length from lengthOfEachAnimation, picks a different clip and starts itself again.
 * lengthOfEachAnimation, and gizmoSprites in the editor, need an entry for each of the five clip
 * names, in the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class FireAnimator : MonoBehaviour
{
    public int currentAnimation;

    public List<Sprite> gizmoSprites;

    private Animator animator;

    private SpriteRenderer spriteRenderer;

    public float whenToStart;
    private float currentAnimationLength;

    List<string> animationNames = new List<string>();

    public List<float> lengthOfEachAnimation = new List<float>();

    void OnDrawGizmos()
    {
        if (!spriteRenderer)
        {
            spriteRenderer = transform.GetComponent<SpriteRenderer>();
        }
        // Shows the sprite for the chosen starting clip in the editor, so currentAnimation must be
        // a valid index into gizmoSprites.
        spriteRenderer.sprite = gizmoSprites[currentAnimation];
    }

    void Start()
    {
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
        animator = transform.GetComponent<Animator>();
        animationNames.Add("fire1");
        animationNames.Add("fire2");
        animationNames.Add("fire3");
        animationNames.Add("fire4");
        animationNames.Add("fire5");
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so the animator and the name list are first used only after
        // this wait.
        StartCoroutine(delayStart(whenToStart));
    }

    void Update()
    {
    }

    IEnumerator waitForAnimationEnd(float wait)
    {
        yield return new WaitForSeconds(wait);
        // Range excludes the maximum, giving 0 to 3; values from the current index up step up one,
        // so the clip always changes and each of the other four is as likely.
        int index = UnityEngine.Random.Range(0, animationNames.Count - 1);
        if (index >= currentAnimation)
            index++;
        currentAnimation = index;
        animator.Play(animationNames[currentAnimation]);
        currentAnimationLength = lengthOfEachAnimation[currentAnimation];
        StartCoroutine(waitForAnimationEnd(currentAnimationLength));
    }

    IEnumerator delayStart(float wait)
    {
        yield return new WaitForSeconds(wait);
        animator.Play(animationNames[currentAnimation]);
        StartCoroutine(waitForAnimationEnd(lengthOfEachAnimation[currentAnimation]));
    }

    public void SwitchAnimation()
    {
    }
}
