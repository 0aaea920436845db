/*
 * Asset that maps string IDs to face textures held in three serialized dictionaries; each lookup
 * returns the mapped texture or throws when the ID is absent.
 */
using System;
using UnityEngine;


[CreateAssetMenu(fileName = "FaceBank", menuName = "PoolParty/Player/FaceBank")]
public class FaceBank : ScriptableObject
{
    public StringTextureDictionary eyesTextures;
    public StringTextureDictionary noseTextures;
    public StringTextureDictionary mouthTextures;

    public Texture GetEyes(string eyesID)
    {
        // An unknown ID throws a plain Exception naming that ID instead of returning null.
        if (eyesTextures.ContainsKey(eyesID))
        {
            return eyesTextures[eyesID];
        }
        else
        {
            throw new Exception($"{eyesID}: No Such Id");
        }
    }

    public Texture GetMouth(string mouthID)
    {
        if (mouthTextures.ContainsKey(mouthID))
        {
            return mouthTextures[mouthID];
        }
        else
        {
            throw new Exception($"{mouthID}: No Such Id");
        }
    }
}
