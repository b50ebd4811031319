using UnityEngine;

/// <summary>
/// A generator for the jet stream: rows are placed on a ring of jetStreamRadius around the stream
/// (through WormholeTween.variance, by the subclasses). The lower half of the ring, where the
/// player rides, is split into numRegions regions; radians is the angle rows start from, in the
/// ring's terms (0 at the top, PI at the bottom).
/// </summary>
public class JetStreamObjectGenerator : GameObjectGenerator
{
	protected const float TWOPI = ( float )( System.Math.PI * 2.0 ) ;
	// Angle between the objects of one row.
	protected const float RADIANS_INCREMENT = ( float )( System.Math.PI / 8.0 ) ;

	public float jetStreamRadius = 1.0f ;
	public int numRegions = 3 ;
	// A row turns PI / curveFactor from the one before.
	public float curveFactor = 16.0f ;

	protected float radians = 0f ;
	protected bool tweenDirection = true ;
	protected int region = 0 ;

	protected override void Start()
	{
		base.Start() ;

		SetRandomRegion() ;
		radians = GetRegionRads( region ) ;
	}

	/// <summary>
	/// After objectsPerRegion rows a region ends: the row count starts again, the spiral turns the
	/// other way, a new region is picked and spawning waits spawnDelay. (JetStreamBonusObjectGenerator
	/// does the same in its own Update.)
	/// </summary>
	protected override void Update()
	{
		if ( spawnId == objectsPerRegion )
		{
			spawnId = 0 ;
			tweenDirection = !tweenDirection ;
			SetRandomRegion() ;
			radians = GetRegionRads( region ) ;
			m_startTime = Time.time + spawnDelay ;
		}
		base.Update() ;
	}

	protected void SetRandomRegion()
	{
		region = Random.Range( 0, numRegions ) ;
	}

	/// <summary>
	/// The middle of the region: the lower half runs from PI/2 (the right side) to 3PI/2 (the left).
	/// </summary>
	protected float GetRegionRads( int region )
	{
		float regionRads = Mathf.PI / numRegions ;
		return Mathf.PI / 2f + regionRads * region + regionRads / 2f ;
	}
}
