using UnityEngine;

/// <summary>
/// The player's textures: highlights is the jersey that TextureBuilder draws on, the others the
/// skin parts it picked.
/// </summary>
[System.Serializable]
public class PlayerSetupData
{
    public Texture2D highlights;
    public Texture2D armsHighlights;
    public Texture2D legsHighlights;
    public Texture2D bodyHighlights;
}
