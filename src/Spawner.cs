/*
 * Places the player at a spawn point and gives control back once it has moved past the checkpoint.
 * OnSpawn puts the spawn spawnOffsetX left of the latest checkpoint, or of the initial point,
 * turns input off and aims the camera at that checkpoint. Update then waits until this object's x
 * passes it before turning input back on and making the camera follow the player. OnCheckpoint
 * moves the point, and OnSave copies it to GlobalVars.
 */
using UnityEngine ;

public class Spawner : GameScript
{
	public Transform initialSpawnPoint = null ;

	public GameObject mainCameraObject = null ;

	public bool IsSpawning
	{
		get
		{
			return isSpawning ;
		}
	}

	private bool isSpawning = false ;

	private bool hasCheckpointed = false ;

	public float spawnOffsetX = 20f ;

	private Vector3 spawnPointPosition = Vector3.zero ;

	private Transform checkPointTransform = null ;

	private void Start()
	{
		// Only a zero position is replaced, so a value already set is kept.
		if ( spawnPointPosition == Vector3.zero )
		{
			spawnPointPosition = initialSpawnPoint.position ;
		}
	}

	private void Update()
	{
		if ( isSpawning )
		{
			// Until the player's x is past the checkpoint's, input stays off and the camera
			// watches the checkpoint.
			if ( transform.position.x > checkPointTransform.position.x )
			{
				this.SendMessage( "OnChangeInputEnabled", true, SendMessageOptions.DontRequireReceiver ) ;
				mainCameraObject.SendMessage( "OnChangeTarget", this.transform, SendMessageOptions.DontRequireReceiver ) ;
				isSpawning = false ;
			}
		}
	}

	private void OnSpawn()
	{
		Debug.Log( "onspawn" ) ;
		if ( hasCheckpointed == false )
		{
			checkPointTransform = initialSpawnPoint ;
			// Starts the player left of the point: with the point at x 100 and offset 20, the
			// spawn is at x 80.
			spawnPointPosition = new Vector3( checkPointTransform.position.x - spawnOffsetX, checkPointTransform.position.y, checkPointTransform.position.z ) ;
		}
		else
		{
			// After a checkpoint, the point itself moves to the offset spawn position.
			initialSpawnPoint.position = spawnPointPosition ;
		}

		this.SendMessage( "OnChangeSpawnPosition", spawnPointPosition, SendMessageOptions.DontRequireReceiver ) ;
		this.SendMessage( "OnSpawnSideScroller", SendMessageOptions.DontRequireReceiver ) ;
		this.SendMessage( "OnChangeInputEnabled", false, SendMessageOptions.DontRequireReceiver ) ;
		mainCameraObject.SendMessage( "OnChangeTarget", checkPointTransform, SendMessageOptions.DontRequireReceiver ) ;

		isSpawning = true ;
	}

	private void OnCheckpoint( Transform cpTrans )
	{
		hasCheckpointed = true ;
		checkPointTransform = cpTrans ;
		initialSpawnPoint.position = cpTrans.position ;
		spawnPointPosition = new Vector3( cpTrans.position.x - spawnOffsetX, cpTrans.position.y, cpTrans.position.z ) ;
		this.SendMessage( "OnChangeSpawnPosition", spawnPointPosition, SendMessageOptions.DontRequireReceiver ) ;
	}

	private void OnSave()
	{
		GlobalVars.SetVariable( "spawnPointPosition", spawnPointPosition ) ;
		GlobalVars.SetVariable( "hasCheckpointed", hasCheckpointed ) ;
	}
}
