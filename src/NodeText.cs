/*
 * Displays a string by building a small gray text mesh child on the GUI layer and setting its
 * text.
 */
using UnityEngine;

public class NodeText : MonoBehaviour
{
    public void Text(string text)
    {
        SetTextMesh().text = text;
    }

    public TextMesh getTextMesh(TextMesh textMesh)
    {
        return textMesh;
    }

    public TextMesh SetTextMesh()
    {
        // Each call adds another child object, and earlier text meshes stay in place.
        GameObject go = new GameObject("textMeshObject");
        go.AddComponent("TextMesh");
        go.transform.parent = transform;
        go.transform.localScale = new Vector3(0.005f, 0.01f, 1);
        go.transform.position = transform.position + new Vector3(0, 0, 1);
        go.layer = LayerMask.NameToLayer("GUI");

        TextMesh textMesh = go.GetComponent(typeof(TextMesh)) as TextMesh;
        MeshRenderer meshRenderer = go.GetComponent(typeof(MeshRenderer)) as MeshRenderer;

        textMesh.fontSize = 50;
        textMesh.color = Color.gray;
        // The mesh renderer takes the font's material so the glyphs are drawn with that font's
        // texture.
        meshRenderer.renderer.material = textMesh.font.material;
        return textMesh;
    }
}
