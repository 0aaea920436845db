/*
 * Asset holding the part name lists for each slot and the texture lookup those names key into.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "TexturePartsLibrary", menuName = "PoolParty/Texture Parts Library")]
public class TexturePartsLibrary : ScriptableObject
{
    public List<string> Arms;
    public List<string> Legs;
    public List<string> Body;

    public StringTextureDictionary AllParts;
}
