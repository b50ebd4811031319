using UnityEngine;

public class HUDController : GameScript
{
	public bool debugControlButtons;
	private void Awake ()
	{
		// With the debug flag, the touch buttons stay and useGUIPlayerInput is left unchanged on
		// every platform.
		if(debugControlButtons) {
			return;
		}
		// If the device does not support touch input, disable the use of touch input on the GUI
		if( ( Application.platform != RuntimePlatform.IPhonePlayer )
		 && ( Application.platform != RuntimePlatform.Android ) )
		{
			GlobalVars.SetVariable( "useGUIPlayerInput", false );
			
			GameObject obj;
			
			// Paths start at this object's name, and a button that is missing is simply skipped.
			obj = GameObject.Find( this.gameObject.name + "/PlayerButtons/DiveButton" );
			
			if( obj != null )
			{
				Destroy( obj );
			}
			
			obj = GameObject.Find( this.gameObject.name + "/PlayerButtons/DiveButton_Down" );
			
			if( obj != null )
			{
				Destroy( obj );
			}
			
			obj = GameObject.Find( this.gameObject.name + "/PlayerButtons/JumpButton" );
			
			if( obj != null )
			{
				Destroy( obj );
			}
			
			obj = GameObject.Find( this.gameObject.name + "/PlayerButtons/JumpButton_Down" );
			
			if( obj != null )
			{
				Destroy( obj );
			}
		}
	}
}
