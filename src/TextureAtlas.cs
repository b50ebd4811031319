using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of named frames read from an atlas description; each format parses its own kind of
/// asset.
/// </summary>
public abstract class TextureAtlas
{
	public List<TextureAtlasFrame> Frames { get; protected set; }

	protected abstract void ParseAsset( TextAsset asset );

	/// <summary>
	/// The first frame of that name (without extension), or null.
	/// </summary>
	public TextureAtlasFrame GetFrame( string name )
	{
		foreach ( TextureAtlasFrame frame in Frames )
		{
			if ( frame.Name == name )
			{
				return frame;
			}
		}
		return null;
	}
}
