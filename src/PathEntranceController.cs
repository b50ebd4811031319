/*
 * When triggerObject enters this trigger, moves it along an iTweenPath in two tweens: a
 * speed-based move to the first node, then a timed pass through every node. Progress reaches
 * triggerObject by SendMessage: OnStartPath, OnUpdatePath on each update, and OnCompletePath with
 * an exit velocity. Reset stops the tween and sends ResetPath.
 */
using UnityEngine;

public class PathEntranceController : GameScript {

	/// <summary>
	/// Set by Reset so tween callbacks arriving afterwards are not forwarded.
	/// </summary>
	private bool resetCalled = false;
	private bool isOnPath = false;
	public bool orientToPath = true;
	public float lookTime = 0.5f;
	
	//The game object we are using to move around
	public GameObject triggerObject;
	//The ipath itween constraint that we are setting to a level path
	public iTweenPath pathConstraint;
	
	public iTween.EaseType entranceEaseType = iTween.EaseType.easeInOutSine;
	public iTween.EaseType pathEaseType = iTween.EaseType.linear;
	
	public float timeOnPath = 0.0f;
	private float entranceSpeed;
	
	public float entranceSpeedFactor = 1.0f;
	public float exitSpeedFactor = 1.0f;
	
	private Vector3 endVelocity = Vector3.zero;
	
	public Transform exitVelocityTrans;
	private float pathDeltaTime;
	private float prevTime;
	private Vector3 prevPosition = Vector3.zero;
	
	#region DEBUG
		void OnDrawGizmos()
		{
			if( exitVelocityTrans != null )
			{
				Gizmos.color = Color.green;
				Gizmos.DrawLine( pathConstraint.transformedNodes[ pathConstraint.transformedNodes.Count - 1 ], 
					exitVelocityTrans.position );
				Gizmos.DrawCube( exitVelocityTrans.position, Vector3.one );
			}
		}
	#endregion
	
	void OnTriggerEnter( Collider other )
	{
		if(other.gameObject == triggerObject)
		{
			resetCalled = false;
			isOnPath = true;
			
			Debug.Log( "Start Entrance" );
			SideScrollPlayerController scp = triggerObject.GetComponent< SideScrollPlayerController>();

			triggerObject.SendMessage( "OnStartPath", SendMessageOptions.DontRequireReceiver );
			
			//------------------
			//TWEEN TO PATH
			//------------------
			Vector3 initV = scp.Velocity;
			// Only downward vertical speed is kept, capped at 100; upward motion contributes zero.
			initV.y = Mathf.Clamp( initV.y, -100, 0 );
			float magnitude = initV.magnitude;
			
			// For example, magnitude 0.2 at deltaTime 0.02 gives 10, and with entranceSpeedFactor
			// 1 the tween speed is 10.
			float frameRateMagnitude = magnitude / Time.deltaTime;
			entranceSpeed = entranceSpeedFactor * frameRateMagnitude;
			
			// Both stages use the name pathEntrance, so Reset's StopByName halts whichever is
			// running.
			iTween.MoveTo( triggerObject, iTween.Hash(
				"name", "pathEntrance",
				"position", pathConstraint.transformedNodes[ 0 ], 
				"speed", entranceSpeed,
				"onupdate", "OnUpdatePath",
				"onupdatetarget", gameObject,
				"oncomplete", "OnCompleteEntrance",
				"oncompletetarget", gameObject,
				"orienttopath", orientToPath,
				"looktime", lookTime,
				"easetype", entranceEaseType ) );
		}
	}
	
	/// <summary>
	/// Runs once the entry tween reaches node 0; the pass through the nodes lasts timeOnPath
	/// seconds.
	/// </summary>
	void OnCompleteEntrance()
	{
		Debug.Log( "Start Path" );
		
		//------
		//PATH
		//------
		iTween.MoveTo( triggerObject, iTween.Hash(
			"name", "pathEntrance",
			"path", pathConstraint.transformedNodes.ToArray(),
			"movetopath", false,
			"time", timeOnPath,
			"onupdate", "OnUpdatePath",
			"onupdatetarget", gameObject,
			"oncomplete", "OnCompletePath",
			"oncompletetarget", gameObject,
			"orienttopath", orientToPath,
			"looktime", lookTime,
			"easetype", pathEaseType ) );
	}
	
	void OnUpdatePath()
	{
		if( !resetCalled )
		{
			triggerObject.SendMessage( "OnUpdatePath", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	public void OnCompletePath()
	{
		if( !resetCalled )
		{
			// For example, an exit marker 3 units ahead of and 2 above the player, with factor 1,
			// gives endVelocity (3, 2, 0), so moving the marker changes the exit speed.
			isOnPath = false;
			//here we calculate the velocity the player should trajetory upon exiting the path
			
			endVelocity = ( exitVelocityTrans.position - triggerObject.transform.position ) * exitSpeedFactor;
			
			Debug.Log( "End Path: " + endVelocity );
			triggerObject.SendMessage( "OnCompletePath", endVelocity,
				SendMessageOptions.DontRequireReceiver );
		}
		else
		{
			// A completion arriving after Reset is swallowed, and clearing the flag lets the next
			// run forward normally.
			resetCalled = false;
		}
	}
	
	public bool Reset()
	{
		// A death on the path: the tween stops, nothing more is forwarded, and the player moves on its own again.
		if( isOnPath )
		{
			isOnPath = false;
			resetCalled = true;
			iTween.StopByName( "pathEntrance" );
			triggerObject.SendMessage( "ResetPath", SendMessageOptions.DontRequireReceiver );
		}
		return true;
	}
}
