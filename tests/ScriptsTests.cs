/*
 * Checks with xUnit how FaceBank, StringTextureDictionary and TextureBuilder behave when driven as
 * the game would drive them. Scene builds a fresh GameObject with a Renderer and a TextureBuilder,
 * a parts library of 2x2 single-colour textures, and setup data whose jersey starts opaque white,
 * so no test sees another's state. Each builder test calls Initialize first. Assert.Same is used
 * where a texture must be handed on as the same object. One test redirects the console's error
 * writer to read what the builder logs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ScriptsTests
{
    /// <summary>
    /// All four channels are zero; Color defines no equality of its own, so Assert.Equal compares
    /// it field by field as any struct.
    /// </summary>
    static readonly Color Clear = new Color(0, 0, 0, 0);

    /// <summary>
    /// The array must hold size times size colours, 4 by default, because SetPixels copies one full
    /// row per line of the texture.
    /// </summary>
    static Texture2D Filled(Color color, int size = 2)
    {
        var texture = new Texture2D(size, size);
        texture.SetPixels(Array.ConvertAll(new Color[size * size], _ => color));
        return texture;
    }

    // What a scene would hold: a GameObject with a Renderer and a TextureBuilder, its parts
    // library, and the player's setup data with a jersey texture that is not yet clear.
    static (TextureBuilder builder, Renderer renderer, PlayerSetupData setup) Scene()
    {
        // Body has two names so that index 1 is valid and index 2 is past the end in the
        // parts-reference test.
        var library = ScriptableObject.CreateInstance<TexturePartsLibrary>();
        library.Body = new() { "BodyA", "BodyB" };
        library.Arms = new() { "Arms" };
        library.Legs = new() { "Legs" };
        library.AllParts = new StringTextureDictionary();
        foreach (var name in new[] { "Empty", "BodyA", "BodyB", "Arms", "Legs" })
        {
            library.AllParts[name] = Filled(Clear);
        }
        // Both parts are half transparent, so summed onto a clear jersey they give (0.5, 0, 0,
        // 0.5) + (0.5, 0.5, 0, 0.5) = (1, 0.5, 0, 1).
        library.AllParts["Bottom"] = Filled(new Color(0.5f, 0, 0, 0.5f));
        library.AllParts["Top"] = Filled(new Color(0.5f, 0.5f, 0, 0.5f));

        var player = new GameObject();
        var renderer = player.AddComponent<Renderer>();
        renderer.sharedMaterial = new Material();
        var builder = player.AddComponent<TextureBuilder>();
        builder.partsLibrary = library;
        // The jersey starts opaque white, so finding it all clear later shows that Initialize
        // cleared it.
        return (builder, renderer, new PlayerSetupData { highlights = Filled(new Color(1, 1, 1, 1)) });
    }

    [Fact]
    public void FaceBankFindsTexturesByIdAndThrowsOnUnknownIds()
    {
        var eyes = Filled(Clear);
        var mouth = Filled(Clear);
        var bank = ScriptableObject.CreateInstance<FaceBank>();
        bank.eyesTextures = new StringTextureDictionary { ["Round"] = eyes };
        bank.mouthTextures = new StringTextureDictionary { ["Smile"] = mouth };

        Assert.Same(eyes, bank.GetEyes("Round"));
        Assert.Same(mouth, bank.GetMouth("Smile"));
        // Assert.Throws matches the exact type, so a subclass of Exception would fail; the message
        // is the id followed by ": No Such Id".
        Assert.Equal("Wide: No Such Id", Assert.Throws<Exception>(() => bank.GetEyes("Wide")).Message);
        Assert.Equal("Frown: No Such Id", Assert.Throws<Exception>(() => bank.GetMouth("Frown")).Message);
    }

    [Fact]
    public void DictionaryKeepsItsPairsAcrossSaveAndLoad()
    {
        var texture = Filled(Clear);
        var dictionary = new StringTextureDictionary { ["Round"] = texture };

        // Clear between the two callbacks empties the dictionary, so the one pair found afterwards
        // can only come back from the saved key and value lists.
        dictionary.OnBeforeSerialize();
        dictionary.Clear();
        dictionary.OnAfterDeserialize();

        Assert.Same(texture, Assert.Single(dictionary, pair => pair.Key == "Round").Value);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void InitializeClearsTheJerseyAndPutsTheEmptyPartOnEverySkin(bool passRenderer)
    {
        var (builder, renderer, setup) = Scene();

        // The slots are checked on the scene's renderer in both cases, so with null the builder
        // has to reach the Renderer on its own GameObject.
        builder.Initialize(passRenderer ? renderer : null, setup);

        var empty = builder.partsLibrary.AllParts["Empty"];
        Assert.Same(setup.highlights, builder.targetTexture);
        Assert.All(setup.highlights.GetPixels(), pixel => Assert.Equal(Clear, pixel));
        foreach (var slot in new[] { "_BodySkin", "_ArmsSkin", "_LegsSkin" })
        {
            Assert.Same(empty, renderer.sharedMaterial.GetTexture(slot));
        }
        Assert.Same(empty, setup.bodyHighlights);
        Assert.Same(empty, setup.armsHighlights);
        Assert.Same(empty, setup.legsHighlights);
    }

    [Fact]
    public void SetPartsReferencesByIndexPutsTheChosenPartsOnTheSkins()
    {
        var (builder, renderer, setup) = Scene();
        builder.Initialize(renderer, setup);
        var parts = builder.partsLibrary.AllParts;

        // Index 1 selects BodyB, the second Body name; Arms and Legs hold one name each and take
        // index 0.
        builder.SetPartsReferences(1, 0, 0);

        Assert.Same(parts["BodyB"], renderer.sharedMaterial.GetTexture("_BodySkin"));
        Assert.Same(parts["Arms"], renderer.sharedMaterial.GetTexture("_ArmsSkin"));
        Assert.Same(parts["Legs"], renderer.sharedMaterial.GetTexture("_LegsSkin"));
        Assert.Same(parts["BodyB"], setup.bodyHighlights);
        Assert.Same(parts["Arms"], setup.armsHighlights);
        Assert.Same(parts["Legs"], setup.legsHighlights);
        // Body holds two names, so index 2 is past its end and must raise
        // ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => builder.SetPartsReferences(2, 0, 0));
    }

    [Fact]
    public void AddPartSumsThePartOntoTheJersey()
    {
        var (builder, renderer, setup) = Scene();
        builder.Initialize(renderer, setup);

        builder.AddPart("Bottom");
        builder.AddPart("Top");
        // A name missing from AllParts must leave the jersey as it is and throw nothing.
        builder.AddPart("Unknown");

        // Starting from clear, (0, 0, 0, 0) + (0.5, 0, 0, 0.5) + (0.5, 0.5, 0, 0.5) = (1, 0.5, 0,
        // 1) in every pixel.
        Assert.All(setup.highlights.GetPixels(), pixel => Assert.Equal(new Color(1, 0.5f, 0, 1), pixel));
        // A 3x3 part against the 2x2 jersey must throw InvalidOperationException, so a part has to
        // match the jersey's size.
        Assert.Throws<InvalidOperationException>(() => setup.highlights.AlphaBlend(Filled(Clear, 3)));
    }

    [Fact]
    public void ApplyTextureToRendererShowsEachPlayersOwnJerseyOrLogsWithoutARenderer()
    {
        var (builder, renderer, setup) = Scene();
        var (other, otherRenderer, otherSetup) = Scene();
        // Both players start on one material; each renderer can end with its own jersey only if
        // the builder writes into a per-renderer copy, such as Renderer.material makes on first
        // read.
        var shared = otherRenderer.sharedMaterial = renderer.sharedMaterial;
        builder.Initialize(renderer, setup);
        other.Initialize(otherRenderer, otherSetup);

        builder.ApplyTextureToRenderer();
        other.ApplyTextureToRenderer();

        Assert.Same(setup.highlights, renderer.sharedMaterial.GetTexture("_TeamJersey"));
        Assert.Same(otherSetup.highlights, otherRenderer.sharedMaterial.GetTexture("_TeamJersey"));
        // The material both renderers started with keeps no jersey at all.
        Assert.Null(shared.GetTexture("_TeamJersey"));
        var error = new StringWriter();
        // LogError writes to Console.Error, so swapping in a StringWriter captures the message.
        Console.SetError(error);
        // This TextureBuilder was never initialized, so it has no renderer to apply to and must
        // log instead.
        new GameObject().AddComponent<TextureBuilder>().ApplyTextureToRenderer();
        Assert.Equal("No Renderer Set, please Initialize correctly", error.ToString().Trim());
    }
}
