/*
 * Spawns jet stream objects like its base class, but each row's angle comes from a random Perlin
 * noise pattern instead of a steady spiral. Every rareSpawnRate-th row uses rareSpawnType. Start
 * saves the configured type as the normal type.
 */
using UnityEngine;

public class JetStreamNoiseObjectGenerator : JetStreamObjectGenerator {
	public GameObjectGenerator.ObjectType rareSpawnType = GameObjectGenerator.ObjectType.BonusCollectible;
	public int rareSpawnRate = 5;
	
	protected GameObjectGenerator.ObjectType normalSpawnType;
	
	public bool alternateNoisePatterns = false;
	public float noiseSpeed = 1.0f;
	public float noiseWidth = 5.0f;
	
	protected PerlinGenerator noiseGenerator;
	protected float[] noisePattern;
	
	protected override void Start() {
		base.Start();
		
		normalSpawnType = objectType;
		// Setting the rare type here makes the first Update see a mismatch and call
		// FindGameObjectType, which loads the normal prefab; if the two types are equal, that
		// lookup is skipped.
		objectType = rareSpawnType;
		
		noiseGenerator = new PerlinGenerator();
		// Holds one offset per row, indexed by spawnId, so spawnId must stay below
		// objectsPerRegion.
		noisePattern = new float[objectsPerRegion];
		GenerateNoisePattern();
	}

	protected override void ConfigureObject(GameObject obj, int groupId)
	{
		// Does not call the base ConfigureObject, so parent and position are set here directly.
		if (parent) {
			obj.transform.parent = parent.transform;
		}
		
		obj.transform.position = createPosition;
		
		WormholeTween wormholeTween = obj.GetComponent<WormholeTween>();
		// A pooled object travels the tube again from its far end.
		wormholeTween.Stop();
		wormholeTween.Play();
		
		float initRad = radians;
		
		initRad += RADIANS_INCREMENT * (groupId % numToCreate);
		
		// The noise offset takes the place of the base class's steady spiral step.
		initRad += noisePattern[spawnId];
		
		while(initRad < 0) {
			initRad += TWOPI;
		}
		
		while(initRad > TWOPI) {
			initRad -= TWOPI;
		}
		
		wormholeTween.variance = new Vector3(Mathf.Sin(initRad) * jetStreamRadius, Mathf.Cos(initRad) * jetStreamRadius, 0.0f);
	}
	
	protected override void Update()
	{
		if (spawnId == 0 && alternateNoisePatterns) GenerateNoisePattern();
		
		// With rareSpawnRate 5, rows 5, 10 and so on are rare; row 0 never is, and 0 turns the
		// feature off.
		if ( spawnId != 0 && rareSpawnRate > 0 && spawnId % rareSpawnRate == 0 )
		{
			objectType = rareSpawnType;
			FindGameObjectType();
		}
		else if ( objectType != normalSpawnType )
		{
			objectType = normalSpawnType;
			FindGameObjectType();
		}
		
		base.Update();
	}
	
	protected void GenerateNoisePattern() {
		noiseGenerator.SetSeed(Random.Range(0, 100)); // Don't want the same seed!
		for (int i=0; i<noisePattern.Length; ++i) {
			// Samples the noise from 0 to noiseSpeed across the region and scales each value by
			// noiseWidth into an angle offset.
			noisePattern[i] = noiseGenerator.Noise((float) i / noisePattern.Length * noiseSpeed) * noiseWidth;
		}
	}
	
	protected void FindGameObjectType()
	{
		// Any type not listed leaves gameObjectType unchanged.
		switch ( objectType )
		{
			case GameObjectGenerator.ObjectType.NormalCollectible:
				gameObjectType = prefabChooser.normalCollectiblePrefab;
				break;
			
			case GameObjectGenerator.ObjectType.BonusCollectible:
				gameObjectType = prefabChooser.bonusCollectiblePrefab;
				break;
			
			case GameObjectGenerator.ObjectType.UniqueCollectible:
				gameObjectType = prefabChooser.uniqueCollectiblePrefab;
				break;
			
			case GameObjectGenerator.ObjectType.Barrier:
				gameObjectType = prefabChooser.barrierPrefab;
				break;
			
			case GameObjectGenerator.ObjectType.ExitZone:
				gameObjectType = prefabChooser.exitZonePrefab;
				break;
			
			case GameObjectGenerator.ObjectType.Enemy:
				gameObjectType = prefabChooser.enemyPrefab;
				break;
		}
	}
}
