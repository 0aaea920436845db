/*
 * Builds a player's jersey texture by layering part textures onto a target texture, and sets body,
 * arms and legs skin textures on the renderer's material. Initialize stores the renderer and setup
 * data, takes the setup's highlights texture as the target, and resets everything through
 * StartNewTexture. The part name for each slot is tracked so only changed slots are reassigned,
 * and the chosen textures are also written back into the setup data.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureBuilder : MonoBehaviour
{
    Renderer _renderer;
    [SerializeField]
    public TexturePartsLibrary partsLibrary;

    public Texture2D targetTexture;
    public Vector2 size = new Vector2(1024, 1024);
    public List<Texture2D> buffer = new List<Texture2D>();

    public PlayerSetupData playerSetupData;

    Dictionary<string, Color[]> partsPixels;
    /// <summary>
    /// Current part name per slot key (BODY, ARMS, LEGS); it is created lazily and reset to "Empty"
    /// before SetPartsReferences can index it.
    /// </summary>
    Dictionary<string, string> partsReference;
    public void Initialize(Renderer renderer, PlayerSetupData setupData)
    {
        _renderer = renderer;
        playerSetupData = setupData;
        // The target is the setup's own highlights texture, so the clearing and blending below
        // change that texture object in place.
        SetTexture(playerSetupData.highlights);
        StartNewTexture();
    }

    public void SetTexture(Texture2D target)
    {
        targetTexture = target;
    }

    void ClearPartsReferences()
    {
        var ARMS = "ARMS";
        var LEGS = "LEGS";
        var BODY = "BODY";

        if (partsReference == null)
        {
            partsReference = new Dictionary<string, string>();
        }

        if (partsReference.ContainsKey(ARMS))
        {
            partsReference[ARMS] = "Empty";
        }
        else
        {
            partsReference.Add(ARMS, "Empty");
        }

        if (partsReference.ContainsKey(LEGS))
        {
            partsReference[LEGS] = "Empty";
        }
        else
        {
            partsReference.Add(LEGS, "Empty");
        }

        if (partsReference.ContainsKey(BODY))
        {
            partsReference[BODY] = "Empty";
        }
        else
        {
            partsReference.Add(BODY, "Empty");
        }
    }

    /// <summary>
    /// Resets all three slots to "Empty", so AllParts must contain an "Empty" key or the lookups
    /// below throw, and that entry must be a Texture2D for the casts.
    /// </summary>
    public void StartNewTexture()
    {
        buffer = new List<Texture2D>();
        ClearPartsReferences();
        ClearTargetTexture();

        if (_renderer == null)
        {
            _renderer = GetComponent<Renderer>();
        }
        _renderer.material.SetTexture("_BodySkin", partsLibrary.AllParts[partsReference["BODY"]]);
        _renderer.material.SetTexture("_ArmsSkin", partsLibrary.AllParts[partsReference["ARMS"]]);
        _renderer.material.SetTexture("_LegsSkin", partsLibrary.AllParts[partsReference["LEGS"]]);

        playerSetupData.armsHighlights = (Texture2D)partsLibrary.AllParts[partsReference["ARMS"]];
        playerSetupData.legsHighlights = (Texture2D)partsLibrary.AllParts[partsReference["LEGS"]];
        playerSetupData.bodyHighlights = (Texture2D)partsLibrary.AllParts[partsReference["BODY"]];
        // ClearTargetTexture only calls SetPixels, so this Apply uploads the cleared pixels to the
        // GPU.
        targetTexture.Apply();
    }

    public void ClearTargetTexture()
    {
        // One transparent black entry per pixel; a 1024×1024 target needs 1,048,576 entries.
        var fillPixels = new Color[targetTexture.width * targetTexture.height];
        for (var i = 0; i < targetTexture.width * targetTexture.height; i++)
        {
            fillPixels[i] = new Color(0, 0, 0, 0);
        }
        targetTexture.SetPixels(0, 0, targetTexture.width, targetTexture.height, fillPixels);
    }

    /// <summary>
    /// Each index selects a name from the library's list for that slot; an index outside its list
    /// throws before any slot changes.
    /// </summary>
    public void SetPartsReferences(int body, int arms, int legs)
    {
        SetPartsReferences(partsLibrary.Body[body], partsLibrary.Arms[arms], partsLibrary.Legs[legs]);
    }

    /// <summary>
    /// A slot is updated only when its name differs from the stored one; partsReference and
    /// _renderer must already be set through StartNewTexture.
    /// </summary>
    public void SetPartsReferences(string body, string arms, string legs)
    {
        if (body != partsReference["BODY"])
        {
            playerSetupData.bodyHighlights = (Texture2D)partsLibrary.AllParts[body];
            _renderer.material.SetTexture("_BodySkin", partsLibrary.AllParts[body]);
            partsReference["BODY"] = body;
        }

        if (arms != partsReference["ARMS"])
        {
            playerSetupData.armsHighlights = (Texture2D)partsLibrary.AllParts[arms];
            _renderer.material.SetTexture("_ArmsSkin", partsLibrary.AllParts[arms]);
            partsReference["ARMS"] = arms;
        }

        if (legs != partsReference["LEGS"])
        {
            playerSetupData.legsHighlights = (Texture2D)partsLibrary.AllParts[legs];
            _renderer.material.SetTexture("_LegsSkin", partsLibrary.AllParts[legs]);
            partsReference["LEGS"] = legs;
        }
    }

    public void AddPart(string name)
    {
        // Names missing from AllParts are ignored; a found texture must match the target's size or
        // AlphaBlend throws.
        if (partsLibrary.AllParts.TryGetValue(name, out Texture texture))
        {
            targetTexture.AlphaBlend((Texture2D)texture);
        }
    }

    public void ApplyTextureToRenderer()
    {
        if (_renderer == null)
        {
            Debug.LogError("No Renderer Set, please Initialize correctly");
            return;
        }
        _renderer.material.SetTexture("_TeamJersey", targetTexture);
    }
}

public static class ImageHelpers
{
    public static void AlphaBlend(this Texture2D aBottom, Texture2D aTop)
    {
        if ((aBottom.width != aTop.width) || (aBottom.height != aTop.height))
        {
            throw new System.InvalidOperationException("AlphaBlend only works with two equal sized images");
        }

        Color[] bottom = aBottom.GetPixels();
        Color[] top = aTop.GetPixels();

        int len = bottom.Length;
        Color[] result = new Color[len];

        for (int i = 0; i < len; i++)
        {
            // Channels, alpha included, are summed per pixel, so a top pixel with zero in every
            // channel leaves the bottom pixel unchanged.
            result[i] = top[i] + bottom[i];
        }

        aBottom.SetPixels(result);
        // Apply uploads the result so the material sees the new pixels.
        aBottom.Apply();
    }
}
