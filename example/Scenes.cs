using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: the objects each scene file would hold, registered as the scenes' builders.
/// </summary>
public static partial class Scenes
{
	/// <summary>Seconds the first level lasts before its end timer changes scene.</summary>
	const float LevelTime = 4f;

	public static void Register()
	{
		Host.RegisterScene( "main", MainScene );
		Host.RegisterScene( "loader", LoaderScene );
		Host.RegisterScene( "level1", Level1 );
		Host.RegisterScene( "bonus_1", Bonus1 );
		Host.RegisterScene( "results", ResultsScene );
	}

	/// <summary>The first scene: the game's start and the services beside it, and its main script.</summary>
	public static void MainScene()
	{
		GameObject main = new GameObject( "main" );
		main.AddComponent<AppConfigManager>();
		main.AddComponent<SceneLoader>();
		main.AddComponent<WebsiteRequester>();
		main.AddComponent<ScoreRequester>();
		new GameObject( "SceneMain" ).AddComponent<SceneMain>();
	}

	/// <summary>The loading scene shown between two scenes: its main script and the loading screen.</summary>
	public static void LoaderScene()
	{
		new GameObject( "SceneMain" ).AddComponent<SceneMain>();
		new GameObject( "LoadingScreen" ).AddComponent<GUITexture>();
	}

	/// <summary>
	/// The first level: its main script, the HUD, the player with its collector, the camera's view bounds, the pooled pearls and
	/// sand dollars on two collectable paths, and the timer that ends the level.
	/// </summary>
	public static void Level1()
	{
		new GameObject( "SceneMain" ).AddComponent<SceneMain>();
		Hud();
		GameObject player = Player();
		PlayerCollector collector = player.GetComponent<PlayerCollector>();
		if ( collector == null )
		{
			collector = player.AddComponent<PlayerCollector>();
		}
		collector.PearlPoints = 2500;
		collector.SandDollarPoints = 1000;
		collector.StarfishPoints = 5000;
		collector.CokeCapPoints = 10000;

		GameObject camera = GameObject.Find( "MainCamera" );
		Transform left = Under( camera, "LeftBound" ).transform;
		left.localPosition = new Vector3( -60, 0, 0 );
		Transform right = Under( camera, "RightBound" ).transform;
		right.localPosition = new Vector3( 60, 0, 0 );

		GameObject assets = new GameObject( "Assets" );
		assets.active = false;
		GameObject pearl = CollectablePrefab( assets, "pearl" );
		GameObject sandDollar = CollectablePrefab( assets, "sand_dollar" );

		GameObject group = new GameObject( "grp_Collectables" );
		CollectablePathPoolController pools = group.AddComponent<CollectablePathPoolController>();
		pools.prefabDataList = new List<CollectablePathPoolController.PrefabData>();
		pools.prefabDataList.Add( new CollectablePathPoolController.PrefabData { prefab = sandDollar, preloadAmount = 3 } );
		pools.prefabDataList.Add( new CollectablePathPoolController.PrefabData { prefab = pearl, preloadAmount = 2 } );
		CollectablePath( group, "PearlPath", pearl, 2, new Vector3( 90, 0.5f, 0 ), new Vector3( 30, -0.5f, 0 ), left, right );
		CollectablePath( group, "SandDollarPath", sandDollar, 3, new Vector3( 180, -0.4f, 0 ), new Vector3( 60, -0.8f, 0 ), left, right );

		// The level's end: its timer changes to the level's bonus stream.
		ChangeSceneTimer end = new GameObject( "LevelEnd" ).AddComponent<ChangeSceneTimer>();
		end.time = LevelTime;
		end.sceneName = "bonus_1";
	}

	/// <summary>
	/// The first level's bonus stream: its main script, the camera, the stream, the stream's player (crab and sounds) and the
	/// GameOverSequence, whose end sequence sets the results to show and changes to the results scene.
	/// </summary>
	public static void Bonus1()
	{
		new GameObject( "SceneMain" ).AddComponent<SceneMain>();
		GameObject camera = new GameObject( "MainCamera" );
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>().bounds = camera.AddComponent<BoxCollider>();
		GameObject stream = new GameObject( "JetStream" );
		stream.AddComponent<Wormhole>();

		GameObject player = new GameObject( "Player" );
		player.active = false;
		JetStreamPlayerController controller = player.AddComponent<JetStreamPlayerController>();
		controller.crab = Under( player, "Crab", typeof( Animation ) );
		Clips( controller.crab, new string[] { "rightIdle", "leftIdle", "death" } );
		GameObject sounds = Under( player, "Sounds" );
		controller.playerSounds = player.AddComponent<PlayerSoundsController>();
		controller.playerSounds.playerSounds = new List<PlayerSound>();
		foreach ( PlayerSound.PlayerSoundKeys key in new PlayerSound.PlayerSoundKeys[] { PlayerSound.PlayerSoundKeys.JUMP, PlayerSound.PlayerSoundKeys.DIVE, PlayerSound.PlayerSoundKeys.DIE } )
		{
			SoundSource source = sounds.AddComponent<SoundSource>();
			source.name = key.ToString().ToLower();
			controller.playerSounds.playerSounds.Add( new PlayerSound( key, sounds, source.name ) );
		}
		player.active = true;

		GameObject sequence = new GameObject( "GameOverSequence" );
		sequence.active = false;
		JetStreamEndSequenceController ending = sequence.AddComponent<JetStreamEndSequenceController>();
		ending.camera = camera;
		ending.jetStream = stream;
		ending.player = player;
		ending.fadeOutTexture = new Texture2D( 1, 1 );
		ending.nextScene = "results";
		ending.showSceneLoader = true;
		sequence.active = true;
	}

	/// <summary>The results scene: its main script and ShowResultsController with the score readouts it shows.</summary>
	public static void ResultsScene()
	{
		new GameObject( "ResultsMain" ).AddComponent<ResultsMain>();
		ShowResultsController results = new GameObject( "Results" ).AddComponent<ShowResultsController>();
		results.sharedObjects = new GameObject[] { ResultLabel( "Score", "score" ), ResultLabel( "Rank", "scoreRank" ) };
		results.level1Objects = new GameObject[] { ResultLabel( "HighScore", "lvl1HighScore" ) };
		results.level2Objects = new GameObject[0];
		results.level3Objects = new GameObject[0];
		results.level4Objects = new GameObject[0];
		results.level5Objects = new GameObject[0];
		results.level6Objects = new GameObject[0];
	}

	/// <summary>Registers the scenes and loads the first one, as the engine does at start; returns its main object.</summary>
	public static GameObject FirstScene( string level )
	{
		Register();
		Application.LoadLevel( level );
		Host.Step();
		return GameObject.Find( "main" );
	}

	// A collectable prefab: trigger, renderer, sound, and the anim object with its "collect" clip; kept below the level.
	static GameObject CollectablePrefab( GameObject assets, string type )
	{
		GameObject prefab = Under( assets, type, typeof( BoxCollider ), typeof( MeshRenderer ), typeof( AudioSource ), typeof( Collectable ) );
		prefab.transform.position = new Vector3( 0, -1000, 0 );
		prefab.collider.isTrigger = true;
		( (BoxCollider)prefab.collider ).size = new Vector3( 2, 2, 2 );
		Collectable collectable = prefab.GetComponent<Collectable>();
		collectable.type = type;
		collectable.affectPitch = true;
		collectable.animObject = Under( prefab, "anim", typeof( Animation ) );
		collectable.animObject.animation.playAutomatically = false;
		AnimationClip clip = new AnimationClip();
		clip.name = "collect";
		clip.length = 0.25f;
		collectable.animObject.animation.AddClip( clip, "collect" );
		return prefab;
	}

	// A straight collectable path of amount items from start along length, filled from the pool when it comes into view.
	static void CollectablePath( GameObject group, string name, GameObject prefab, int amount, Vector3 start, Vector3 length, Transform left, Transform right )
	{
		GameObject go = Under( group, name, typeof( CollectablePath ) );
		go.transform.position = start;
		go.GetComponent<iTweenPath>().nodes = new List<Vector3> { Vector3.zero, length * 0.5f, length };
		VisibleListener view = go.GetComponent<VisibleListener>();
		view.leftBound = left;
		view.rightBound = right;
		CollectablePath path = go.GetComponent<CollectablePath>();
		path.sanddollarPrefab = prefab;
		path.starfishPlacement = global::CollectablePath.StarfishPlacement.NONE;
		path.amount = amount;
	}

	// A results readout: a GlobalVars value's label, hidden until the results show it.
	static GameObject ResultLabel( string name, string variable )
	{
		GlobalVarLabel label = new GameObject( name ).AddComponent<GlobalVarLabel>();
		label.m_variableName = variable;
		label.m_visible = false;
		return label.gameObject;
	}
}
