/*
 * Replaces the main texture on a renderer's material when executed, but only if both the texture
 * and the renderer are set.
 */
using System;
using UnityEngine;

public class ChangeTexture : GameEvent
{
    [SerializeField]
    private Texture changeToTexture;

    [SerializeField]
    private Renderer renderer;

    public override void Execute(Action.ActionData data)
    {
        if (changeToTexture != null && renderer != null)
        {
            renderer.material.mainTexture = changeToTexture;
        }
    }
}
