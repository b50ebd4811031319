using UnityEngine;

/// <summary>
/// A camera key: while its object is active and the script is active, the camera follows this
/// key's transform. The death sequence switches the object on, calls Start and Activate, and
/// switches it off again before the Spawner hands the camera back.
/// </summary>
public class CameraKeyTrigger : GameScript
{
	// The camera keyed; the object named "MainCamera" when unset.
	public GameObject cameraObject = null ;

	private bool keyed = false ;

	/// <summary>
	/// Public so each use can start the key again; the camera is keyed on the next Update.
	/// </summary>
	public void Start()
	{
		if ( cameraObject == null )
		{
			cameraObject = GameObject.Find( "MainCamera" ) ;
		}
		keyed = false ;
	}

	private void Update()
	{
		if ( isScriptActive && !keyed && cameraObject != null )
		{
			cameraObject.SendMessage( "OnChangeTarget", transform, SendMessageOptions.DontRequireReceiver ) ;
			keyed = true ;
		}
	}
}
