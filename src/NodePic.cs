/*
 * Shows a given texture as the main texture of this object's material.
 */
using UnityEngine;

public class NodePic : GameEvent
{
    public void NodeTexture(Texture2D tex)
    {
        renderer.material.mainTexture = tex;
    }
}
