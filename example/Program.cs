// Plays the engine's part: makes what a scene and its assets would hold, calls the scripts as the
// game would, then prints the first pixel of each material slot and of the two face textures.
using System;
using UnityEngine;

// Every pixel gets one colour: ConvertAll uses the 16-slot array only for its length, which must
// equal width times height for SetPixels to fill each row.
Texture2D Filled(float r, float g, float b, float a)
{
    var texture = new Texture2D(4, 4);
    texture.SetPixels(Array.ConvertAll(new Color[16], _ => new Color(r, g, b, a)));
    return texture;
}

var library = ScriptableObject.CreateInstance<TexturePartsLibrary>();
library.Body = new() { "BodyPale", "BodyTanned" };
library.Arms = new() { "ArmsTanned" };
library.Legs = new() { "LegsTanned" };
library.AllParts = new StringTextureDictionary
{
    ["Empty"] = Filled(0, 0, 0, 0),
    ["BodyPale"] = Filled(1, 0.9f, 0.8f, 1),
    ["BodyTanned"] = Filled(0.8f, 0.6f, 0.4f, 1),
    ["ArmsTanned"] = Filled(0.8f, 0.6f, 0.4f, 1),
    ["LegsTanned"] = Filled(0.7f, 0.5f, 0.3f, 1),
    ["Stripes"] = Filled(0, 0, 0.5f, 0.5f),
    ["Number"] = Filled(0.5f, 0.5f, 0, 0.5f),
};
var faces = ScriptableObject.CreateInstance<FaceBank>();
faces.eyesTextures = new StringTextureDictionary { ["Round"] = Filled(0.2f, 0.4f, 0.8f, 1) };
faces.mouthTextures = new StringTextureDictionary { ["Smile"] = Filled(0.9f, 0.3f, 0.3f, 1) };

var player = new GameObject();
var renderer = player.AddComponent<Renderer>();
renderer.sharedMaterial = new Material();
var builder = player.AddComponent<TextureBuilder>();
builder.partsLibrary = library;

// The 4x4 jersey matches the 4x4 parts; the tests expect a part of another size to be rejected.
builder.Initialize(renderer, new PlayerSetupData { highlights = new Texture2D(4, 4) });
// Index 1 picks BodyTanned; Arms and Legs hold one name each, so 0 is their only valid index.
builder.SetPartsReferences(1, 0, 0);
builder.AddPart("Stripes");
builder.AddPart("Number");
builder.ApplyTextureToRenderer();

foreach (var slot in new[] { "_BodySkin", "_ArmsSkin", "_LegsSkin", "_TeamJersey" })
{
    // GetTexture gives null for a slot never set, so this throws unless each slot was filled. If
    // parts add up as the tests expect, the cleared jersey prints Stripes plus Number, (0.5, 0.5,
    // 0.5, 1).
    Console.WriteLine($"{slot}: {((Texture2D)renderer.sharedMaterial.GetTexture(slot)).GetPixels()[0]}");
}
Console.WriteLine($"Eyes: {((Texture2D)faces.GetEyes("Round")).GetPixels()[0]}");
Console.WriteLine($"Mouth: {((Texture2D)faces.GetMouth("Smile")).GetPixels()[0]}");
