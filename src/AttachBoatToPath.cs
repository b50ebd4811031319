using UnityEngine;

/// <summary>
/// A boat path: while the boat's x lies within the path's nodes, the boat rides the path (its y
/// and z are sampled at its x) and this is BoatVars.BoatPath. The trigger collider on the same
/// object marks where the boat and the player are "in the trigger" for BoatController.
/// </summary>
[RequireComponent(typeof(iTweenPath))]
public class AttachBoatToPath : GameScript
{
	// Whether the player, off the boat inside the trigger, may leave the path (BoatController).
	public bool canPlayerLeavePath = false ;

	private PathSampler sampler = null ;
	private float minX = 0f ;
	private float maxX = 0f ;

	private void Start()
	{
		sampler = new PathSampler() ;
		sampler.findPathBy = PathSampler.FindPathByEnum.GAME_OBJECT ;
		sampler.pathGameObject = gameObject ;
		sampler.sampleBy = PathSampler.SamplePathMethod.X ;
		sampler.Init() ;

		minX = sampler.pathArray[0].x ;
		maxX = sampler.pathArray[0].x ;
		for ( int i = 1 ; i < sampler.pathArray.Length ; i++ )
		{
			minX = Mathf.Min( minX, sampler.pathArray[i].x ) ;
			maxX = Mathf.Max( maxX, sampler.pathArray[i].x ) ;
		}
	}

	/// <summary>
	/// After the boat's own constraint has moved it, so the path's height and depth win.
	/// </summary>
	private void LateUpdate()
	{
		GameObject boat = BoatVars.BoatObject ;
		if ( boat == null )
		{
			return ;
		}

		float x = boat.transform.position.x ;
		if ( x >= minX && x <= maxX )
		{
			BoatVars.BoatPath = this ;
			BoatVars.IsBoatOnPath = true ;
			Vector3 pathPos = sampler.SamplePath( x ) ;
			boat.transform.position = new Vector3( x, pathPos.y, pathPos.z ) ;
		}
		else if ( BoatVars.BoatPath == this )
		{
			BoatVars.BoatPath = null ;
			BoatVars.IsBoatOnPath = false ;
		}
	}

	private void OnTriggerEnter( Collider other )
	{
		if ( other.gameObject == BoatVars.BoatObject )
		{
			BoatVars.IsBoatInTrigger = true ;
		}
		else if ( other.gameObject == BoatVars.PlayerObject )
		{
			BoatVars.IsPlayerInTrigger = true ;
		}
	}

	private void OnTriggerExit( Collider other )
	{
		if ( other.gameObject == BoatVars.BoatObject )
		{
			BoatVars.IsBoatInTrigger = false ;
		}
		else if ( other.gameObject == BoatVars.PlayerObject )
		{
			BoatVars.IsPlayerInTrigger = false ;
		}
	}
}
