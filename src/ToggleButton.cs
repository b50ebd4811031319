using UnityEngine;

/// <summary>
/// A button that flips isActive on each release, then sends OnRelease to its object. While
/// inactive it rests on its off texture.
/// </summary>
public class ToggleButton : Button
{
	public bool isActive;

	protected override string RestTexture
	{
		get { return isActive ? upTexture : offTexture; }
	}

	protected override void OnButtonEvent( GUIEventType type )
	{
		if ( type == GUIEventType.RELEASE )
		{
			isActive = !isActive;
		}
		base.OnButtonEvent( type );
		if ( type == GUIEventType.RELEASE )
		{
			SendMessage( "OnRelease", SendMessageOptions.DontRequireReceiver );
		}
	}
}
