/*
 * Plays a pooled animated sprite at this object's position whenever something enters its trigger.
 * The first instance to start finds four source sprite objects, makes spriteAmountPerType copies
 * of each in static arrays shared by every instance, and deactivates the sources. spriteIndex
 * picks one of the four types, and each type cycles through its copies.
 */
using UnityEngine;

public class CollectableAnimSprite : GameScript {

	//instantiate all prefabs into game world ahead of time
	public static bool spritesCreated = false;

	/// <summary>
	/// Read only during the first Start, so a change made after that does not resize the arrays.
	/// </summary>
	public static int spriteAmountPerType = 3;

	private static GameObject[] spritePrefabs = new GameObject[4];

	private static GameObject[][] spriteArrays = new GameObject[4][];
	private static int[] spriteIndices = new int[4];

	public Vector3 spriteOffset = Vector3.zero;

	public int spriteIndex;

	void Start () {
		if (!spritesCreated){
			spritePrefabs[0] = GameObject.Find ("CollectableSprites/sandDollarSpritePrefab");
			spritePrefabs[1] = GameObject.Find ("CollectableSprites/starfishSpritePrefab");
			spritePrefabs[2] = GameObject.Find ("CollectableSprites/pearlSpritePrefab");
			spritePrefabs[3] = GameObject.Find ("CollectableSprites/cokeCapSpritePrefab");

			for (int i = 0; i < spriteArrays.Length; i++){
				spriteIndices[i] = 0;
				if(spritePrefabs[i] != null){
					spriteArrays[i] = new GameObject[spriteAmountPerType];
					for(int j = 0; j < spriteArrays[i].Length; j++){
						spriteArrays[i][j] = Instantiate(spritePrefabs[i]) as GameObject;
					}
					//turn off show of prefab
					spritePrefabs[i].active = false;
				}
			}
			spritesCreated = true;
		}
	}

	protected virtual void OnTriggerEnter (Collider other) {
		// spriteIndex must be 0 to 3, one of the four slots of the static arrays.
		PlaySprite(spriteIndex);
	}

	private void PlaySprite(int type){
		// A source not found during the first Start leaves its type empty, and then nothing plays.
		if(spritePrefabs[type] != null){
			// spriteIndices holds the next copy for each type; with three copies, calls use 0, 1,
			// 2 and then 0 again, so a fourth trigger restarts the first copy.
			GameObject sprite = spriteArrays[type][spriteIndices[type]];
			sprite.transform.position = transform.position + spriteOffset;

			sprite.GetComponent<AnimatedSprite3D>().Play();
			
			//increment to get next index, for next time
			spriteIndices[type] = (spriteIndices[type]+1)%spriteAmountPerType;
			
			if(sprite.transform.childCount > 0) {
				ParticleSystem particle = sprite.transform.GetComponentInChildren<ParticleSystem>();
				if(particle != null){particle.Play();}
				
			}
		}
	}
}
