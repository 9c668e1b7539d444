using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a texture and an XML metadata asset that share one Resources path. Each sub-texture name
/// is mapped to an offset and scale for materials.
/// </summary>
public class TextureAtlas : MonoBehaviour
{
    private Dictionary<string, Vector2[]> atlasData = new Dictionary<string, Vector2[]>();

    public Texture2D Tex
    {
        get;
        private set;
    }

    public void Load(string name)
    {
        // load the texture from the Resources folder in the Assets directory
        Tex = Resources.Load(name, typeof(Texture2D)) as Texture2D;

        // get the metadata for the texture
        TextAsset texData = Resources.Load(name, typeof(TextAsset)) as TextAsset;
        if (!texData)
        {
            Debug.LogError("Could not find atlas texture meta file: " + name + ".xml");
            // Tex is still assigned here, and every lookup then returns zero.
            return;
        }

        // load the metadata into an XML structure for processing
        XmlDocument texXml = new XmlDocument();
        // No external DTDs or entities are resolved.
        texXml.XmlResolver = null;
        texXml.LoadXml(texData.text);

        // find all individual texture elements in the altas
        XmlNodeList nodeList = texXml.GetElementsByTagName("entry");

        // for each sub-texture, store its UV coords and sizes in a dictionary for later retrieval
        foreach (XmlNode n in nodeList)
        {
            // Every entry needs name, coord/x, coord/y, size/width and size/height, and a missing
            // element throws. float.Parse uses the current culture.
            string texName = n["name"].InnerText;
            float x = float.Parse(n["coord"]["x"].InnerText);
            float y = float.Parse(n["coord"]["y"].InnerText);
            float width = float.Parse(n["size"]["width"].InnerText);
            float height = float.Parse(n["size"]["height"].InnerText);
            // The offset is the far corner and the scale is negative, so the sub-texture is mapped
            // flipped on both axes. For example, x 0.25, y 0.5, width 0.25 and height 0.25 give
            // offset (0.5, 0.75) and scale (-0.25, -0.25). UV 0 then samples (0.5, 0.75) and UV 1
            // samples (0.25, 0.5).
            Vector2 uv = new Vector2((x + width), (y + height));
            Vector2 newScale = new Vector2(-width, -height);
            // A repeated name throws. So does a second Load, since atlasData is never cleared.
            atlasData.Add(texName, new Vector2[] { uv, newScale });
        }

        // the texture asset will no longer be needed
        Resources.UnloadAsset(texData);
    }

    /// <summary>
    /// Returns Vector2 coords on the atlas texture representing the offset of the file with the given name.
    /// </summary>
    /// <param name="name">Name of texture file to retrieve coords for.</param>
    /// <returns>Vector2 of UV coords on atlas for the texture's origin.</returns>
    public Vector2 GetCoords(string name)
    {
        if (atlasData.ContainsKey(name))
        {
            return atlasData[name][0];
        }
        else
        {
            // An unknown name gives a zero offset.
            return Vector2.zero;
        }
    }

    /// <summary>
    /// Returns Vector2 size on the atlas texture representing the height and width of the file with the given name.
    /// </summary>
    /// <param name="name">Name of texture file to retrieve size for.</param>
    /// <returns>Vector2 size on atlas of the texture.</returns>
    public Vector2 GetSize(string name)
    {
        if (atlasData.ContainsKey(name))
        {
            return atlasData[name][1];
        }
        else
        {
            // An unknown name gives a zero scale, which samples a single point.
            return Vector2.zero;
        }
    }

    /// <summary>
    /// Sets the texture and size values on the given material to use
    /// the texture from the atlas with the given name.
    /// </summary>
    /// <param name="material">The material to apply the atlas texture to.</param>
    /// <param name="textureName">The name of the texture file to draw from the atlas.</param>
    public void ApplyTo(Material material, string textureName)
    {
        ApplyTo(material, textureName, "_MainTex");
    }

    public void ApplyTo(Material material, string textureName, string propertyName)
    {
        material.SetTexture(propertyName, Tex);
        material.SetTextureOffset(propertyName, GetCoords(textureName));
        material.SetTextureScale(propertyName, GetSize(textureName));
    }
}
