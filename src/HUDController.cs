/*
 * Unless debugControlButtons is set, Awake on any platform but iPhone or Android sets the
 * useGUIPlayerInput global to false and destroys the jump and dive buttons, with their _Down
 * versions, under this object's PlayerButtons child.
 */
using UnityEngine;

public class HUDController : GameScript
{
	public bool debugControlButtons;
	private void Awake ()
	{
		if(debugControlButtons) {
			return;
		}
		// If the device does not support touch input, disable the use of touch input on the GUI
		if( ( Application.platform != RuntimePlatform.IPhonePlayer )
		 && ( Application.platform != RuntimePlatform.Android ) )
		{
			GlobalVars.SetVariable( "useGUIPlayerInput", false );
			
			GameObject button;
			
			// Each path begins with this object's own name; a button not found there is skipped.
			button = GameObject.Find( this.gameObject.name + "/PlayerButtons/DiveButton" );
			
			if( button != null )
			{
				Destroy( button );
			}
			
			button = GameObject.Find( this.gameObject.name + "/PlayerButtons/DiveButton_Down" );
			
			if( button != null )
			{
				Destroy( button );
			}
			
			button = GameObject.Find( this.gameObject.name + "/PlayerButtons/JumpButton" );
			
			if( button != null )
			{
				Destroy( button );
			}
			
			button = GameObject.Find( this.gameObject.name + "/PlayerButtons/JumpButton_Down" );
			
			if( button != null )
			{
				Destroy( button );
			}
		}
	}
}
