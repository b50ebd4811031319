using UnityEngine;

/// <summary>
/// An image GUI object: a texture by name, or a frame by name from an atlas. The atlas name is
/// both its texture and, as a TextAsset under Resources, its Cocos2D frame list; a frame found there
/// gives the sprite its size.
/// </summary>
public class Sprite : GUIObject
{
	public enum PositionUnitTypes
	{
		PIXELS,
		PERCENT
	}

	public string m_atlas = string.Empty;
	public string m_texture = string.Empty;

	private TextureAtlas m_textureAtlas;

	public string Atlas
	{
		get { return m_atlas; }
		set
		{
			// Read again only when the name changes.
			if ( m_textureAtlas != null && value == m_atlas )
			{
				return;
			}
			m_atlas = value;
			m_textureAtlas = TextureAtlasUtil.GetTextureAtlas( Resources.Load( value, typeof( TextAsset ) ) as TextAsset, TextureAtlasFormat.COCOS2D );
			Texture = m_texture;
		}
	}

	/// <summary>
	/// The name of the texture shown, or of the atlas frame shown when an atlas is set.
	/// </summary>
	public string Texture
	{
		get { return m_texture; }
		set
		{
			m_texture = value;
			TextureAtlasFrame frame = m_textureAtlas != null ? m_textureAtlas.GetFrame( value ) : null;
			if ( frame != null )
			{
				Width = frame.SourceWidth;
				Height = frame.SourceHeight;
			}
		}
	}

	protected override void Start()
	{
		if ( m_atlas.Length > 0 )
		{
			Atlas = m_atlas;
		}
		base.Start();
	}
}
