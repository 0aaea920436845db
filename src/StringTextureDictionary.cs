/*
 * Concrete, serializable string-to-Texture dictionary that Unity can store inside assets.
 */
using UnityEngine;

[System.Serializable]
public class StringTextureDictionary : SerializableDictionary<string, Texture> { }
