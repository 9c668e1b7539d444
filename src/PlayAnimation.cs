/*
 * Plays the default clip of an assigned Animation component when executed; if none is assigned, it
 * does nothing.
 */
using UnityEngine;

public class PlayAnimation : GameEvent
{
    [SerializeField]
    private Animation animation;

    public override void Execute(Action.ActionData data)
    {
        if (animation != null)
        {
            animation.Play();
        }
    }
}
