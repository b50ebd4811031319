using UnityEngine;

/// <summary>
/// The prefab a generator on the same object spawns for each GameObjectGenerator.ObjectType.
/// </summary>
public class BonusLevelPrefabChooser : GameScript
{
	public GameObject normalCollectiblePrefab = null ;
	public GameObject bonusCollectiblePrefab = null ;
	public GameObject uniqueCollectiblePrefab = null ;
	public GameObject barrierPrefab = null ;
	public GameObject exitZonePrefab = null ;
	public GameObject enemyPrefab = null ;
}
