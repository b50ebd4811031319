/*
 * Lists texture atlas formats; Cocos2D is the only one.
 */
using UnityEngine;

public enum TextureAtlasFormat
{
	COCOS2D
}
