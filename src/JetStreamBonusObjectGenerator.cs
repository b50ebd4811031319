/*
 * Spawns bonus-stage objects on a circle of radius jetStreamRadius around a jet stream, one region
 * at a time. Each region gets objectsPerRegion rows. Rows before the last two use the normal
 * collectible, the next-to-last row is a bonus or unique collectible, and the last row is a single
 * barrier that spawns after barrierDelay instead of frequency. After each region, the spiral
 * direction flips and a random region is chosen. The prefabs come from a BonusLevelPrefabChooser
 * on the same GameObject.
 */
using UnityEngine;

public class JetStreamBonusObjectGenerator : JetStreamObjectGenerator
{
	public float barrierDelay = 0.5f;
	
	protected GameObject normalCollectible;
	protected GameObject bonusCollectible;
	protected GameObject uniqueCollectible;
	protected GameObject barrier;
	
	protected override void Start()
	{
		base.Start();
		
		// If that component is missing, GetComponent returns null and the next line throws
		// NullReferenceException.
		prefabChooser = gameObject.GetComponent<BonusLevelPrefabChooser>();
		normalCollectible = prefabChooser.normalCollectiblePrefab;
		bonusCollectible = prefabChooser.bonusCollectiblePrefab;
		uniqueCollectible = prefabChooser.uniqueCollectiblePrefab;
		barrier = prefabChooser.barrierPrefab;
	}
	
	protected override void ConfigureObject(GameObject obj, int groupId)
	{
		base.ConfigureObject(obj, groupId);
		
		WormholeTween tween = obj.GetComponent<WormholeTween>();
		// A pooled object travels the tube again from its far end.
		tween.Stop();
		tween.Play();

		float rads = radians;
		
		// Spreads the objects of one row around the circle by RADIANS_INCREMENT each, and then
		// adds a spiral turn of PI/curveFactor per row, signed by the current direction.
		rads += RADIANS_INCREMENT * (groupId % numToCreate);
		
		if (tweenDirection) {
			rads += spawnId * (Mathf.PI / curveFactor);
		} else {
			rads -= spawnId * (Mathf.PI / curveFactor);
		}
		
		// Wraps the angle into 0..2π; for example, -0.5 becomes 2π - 0.5.
		while(rads < 0) {
			rads += TWOPI;
		}
		
		while(rads > TWOPI) {
			rads -= TWOPI;
		}
		
		tween.variance = new Vector3(Mathf.Sin(rads) * jetStreamRadius, Mathf.Cos(rads) * jetStreamRadius, 0.0f);
	}
	
	protected override void Update()
	{
		// Starting a new region resets the row count, flips the spiral and delays the next spawn
		// by spawnDelay.
		if (spawnId == objectsPerRegion) {
			spawnId = 0;
			
			tweenDirection = !tweenDirection;
			
			SetRandomRegion();
			radians = GetRegionRads(region);
			
			m_startTime = Time.time + spawnDelay;
		}

		if ( m_endTime > 0.0f && Time.time > m_endTime )
		{
			OnSequenceEnd();

			if ( m_loopCount == 0 )
				return;

			if ( m_loopCount > 0 ) m_loopCount--;

			m_startTime = Time.time + spawnDelay;
			m_endTime = m_startTime + endTime;
		}

		if ( Time.time < m_startTime )
			return;

		if ( !IsGenerating ) OnSequenceBegin();

		// With objectsPerRegion 10, rows 0 to 7 are normal, row 8 is bonus or unique, and row 9 is
		// the barrier, which waits barrierDelay.
		if (Time.time - lastCreateTime >= (spawnId % objectsPerRegion == objectsPerRegion - 1 ? barrierDelay : frequency)) {
			lastCreateTime = Time.time;
			
			for (int i=0; i<numToCreate; ++i) {
				if (objectsPerRegion - spawnId > 2) {
					gameObjectType = normalCollectible;
				} else if (objectsPerRegion - spawnId == 2) {
					// Random.Range(0, 100) on ints returns 0 to 99, so 80 of the 100 outcomes give
					// the bonus collectible.
					gameObjectType = Random.Range(0, 100) < 80 ? bonusCollectible : uniqueCollectible;
				} else if (objectsPerRegion - spawnId == 1) {
					gameObjectType = barrier;
				}
				
				// The barrier row spawns only its first object, so each region gets one barrier.
				if (objectsPerRegion - spawnId == 1 && i != 0) {
					break;
				}

				if ( gameObjectType != null )
				{
					GameObject spawned = null;
					// Falls back to plain Instantiate when the pool manager has no pool for this
					// prefab.
					if ( poolManager.GetPool( gameObjectType ) == null )
						spawned = (GameObject) Instantiate( gameObjectType );
					else
						spawned = poolManager.Instantiate( gameObjectType );
					
					if ( spawned == null )
						Debug.LogWarning( gameObjectType.name + " is null. ConfigureObject will not be called." );
				
					if ( spawned != null ) ConfigureObject( spawned, i );
				
					Collectable collectable = spawned != null ? spawned.GetComponent<Collectable>() : null;
					// Reset as GameObjectGenerator does, so a reused object can be collected again.
					if ( collectable != null )
					{
						collectable.isScriptActive = true;
						collectable.Reset();
						collectable.prefabType = gameObjectType;
					}
				}
			}
			
			// Counts rows rather than objects, so one row adds one to spawnId.
			spawnId++;
		}
	}
}
