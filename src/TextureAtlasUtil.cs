/*
 * Maps an atlas format to its reader. Only COCOS2D is handled, and any other value throws an
 * exception naming the format.
 */
using System;
using UnityEngine;

public class TextureAtlasUtil
{

    public TextureAtlasUtil()
    {
    }

    public static TextureAtlas GetTextureAtlas(TextAsset asset, TextureAtlasFormat format)
    {
        switch (format)
        {
            case TextureAtlasFormat.COCOS2D:
                return new TextureAtlasCocos2D(asset);

        }
        throw new Exception("Unsupported format: " + format);
    }
}
