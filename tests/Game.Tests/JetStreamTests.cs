/*
 * Exercises the bonus level's jet stream: tilt steering of a player on a half ring, the wormhole
 * tube that builds its mesh and publishes its path under the global "wormholePath", the generators
 * that spawn rows of collectables and barriers down that path, and the end sequence that fades out
 * and changes scene. Each test builds its objects in code with the private helpers at the end,
 * mostly inactive so their fields are set before they start. It then advances frames with Host.Run
 * or Host.Step and checks positions, counts and globals. Timings below take 0.02 s per frame, so
 * 30 frames are 0.6 s and 60 are 1.2 s.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class JetStreamTests : GameTest
{
	// ---- 28. Tilt steering ----

	[Fact]
	public void TiltingTheDeviceSteersThePlayerAroundTheLowerHalfOfTheStream()
	{
		// y 0.5 gives input 0 (one end of the half ring), y 1/12 gives 0.5 (the bottom), y -1/3 gives 1.
		Host.Acceleration = new Vector3( 0f, 0.5f, 0f );
		// The acceleration is set before the player is built, so the first frame already places
		// it.
		GameObject player = JetStreamPlayer();
		Host.Step();

		// At input 0 the player sits distFromCenter (2) to the left at centre height, facing
		// right.
		Assert.Equal( -2f, player.transform.position.x, 3 );
		Assert.Equal( 0f, player.transform.position.y, 3 );
		Assert.True( Crab( player ).animation.IsPlaying( "rightIdle" ) );
		Assert.True( Sound( player, "jump" ).isPlaying );

		// 0.5 - 0.5/1.2 = 1/12, the y that gives input 0.5, so the player goes to the bottom of
		// the ring at (0, -2).
		Host.Acceleration = new Vector3( 0f, 0.5f - 0.5f / 1.2f, 0f );
		Host.Step();
		Assert.Equal( 0f, player.transform.position.x, 3 );
		Assert.Equal( -2f, player.transform.position.y, 3 );

		// The three given points lie on input = (0.5 - y) × 1.2, so y -1 would give 1.8; the
		// assertion at x 2 expects the player held at the far end of the half ring.
		Host.Acceleration = new Vector3( 0f, -1f, 0f );
		Host.Step();
		Assert.Equal( 2f, player.transform.position.x, 3 );
		Assert.True( Crab( player ).animation.IsPlaying( "leftIdle" ) );
		Assert.True( Sound( player, "dive" ).isPlaying );
	}

	[Fact]
	public void OnAPhoneHeldLandscapeRightTheSidesAreMirrored()
	{
		// Only the platform and orientation differ from the tilt test, and the same y 0.5 now
		// gives x 2 instead of -2.
		Host.Platform = RuntimePlatform.Android;
		Screen.orientation = ScreenOrientation.LandscapeRight;
		Host.Acceleration = new Vector3( 0f, 0.5f, 0f );
		GameObject player = JetStreamPlayer();
		Host.Step();

		Assert.Equal( 2f, player.transform.position.x, 3 );
	}

	// ---- 29. The wormhole tube ----

	[Fact]
	public void TheWormholeBuildsItsRingMeshAndPublishesItsPathForObjectsOnIt()
	{
		StartGame();
		GameObject stream = Make( "JetStream", typeof( Wormhole ) );
		GameObject far = Make( "Far", typeof( AttachToPath ) );
		far.GetComponent<AttachToPath>().pathName = "wormholePath";
		// The follower looks the path up by the name "wormholePath"; ten frames let the tube
		// publish it and the follower move onto it.
		Host.Run( 10 );

		Vector3[] path = (Vector3[])GlobalVars.GetVariable( "wormholePath" );
		Assert.Equal( 8, path.Length );
		Mesh mesh = stream.GetComponent<MeshFilter>().mesh;
		// Eight rings of 11 vertices give 88 vertices; 7 gaps between rings × 10 quads × 2
		// triangles × 3 indices give 420 indices.
		Assert.Equal( 8 * 11, mesh.vertices.Length );
		Assert.Equal( 7 * 10 * 6, mesh.triangles.Length );
		Assert.Equal( mesh.vertices.Length, mesh.uv.Length );
		// The path runs from the far ring toward the near one, which stays at the centre.
		Assert.Equal( 7f / 9f, path[ 0 ].z, 3 );
		Assert.Equal( Vector3.zero, path[ 7 ] );
		// AttachToPath puts its object on path[0], the far end.
		Assert.Equal( path[ 0 ], far.transform.position );

		// The stream bends toward its target and turns; the published path follows.
		Host.Run( 50 );
		// The path is read again rather than reusing the old array; its first point must have
		// moved and the follower with it.
		Vector3[] bent = (Vector3[])GlobalVars.GetVariable( "wormholePath" );
		Assert.NotEqual( path[ 0 ], bent[ 0 ] );
		Assert.Equal( bent[ 0 ], far.transform.position );
	}

	/// <summary>
	/// The check reads the component at (int)axis, which works only while the enum's X and Z equal
	/// the vector indices 0 and 2.
	/// </summary>
	[Theory]
	[InlineData( PathSampler.SamplePathMethod.Z, 0.1f )]
	[InlineData( PathSampler.SamplePathMethod.Z, 0.7f )]
	[InlineData( PathSampler.SamplePathMethod.X, 3.5f )]
	[InlineData( PathSampler.SamplePathMethod.X, 0.2f )]
	public void APathSampleFindsThePointAtTheGivenCoordinate( PathSampler.SamplePathMethod axis, float at )
	{
		// The wormhole's path falls in z from its far end; a straight test path rises in x.
		GlobalVars.SetVariable( "testPath", new Vector3[] { new Vector3( 0f, 0f, 0.8f ), new Vector3( 1f, 1f, 0.6f ), new Vector3( 2f, 0f, 0.4f ), new Vector3( 3f, 1f, 0.2f ), new Vector3( 4f, 0f, 0f ) } );
		// Init comes after the fields are set, so the sampler finds the path by the global name
		// "testPath".
		PathSampler sampler = new PathSampler();
		sampler.findPathBy = PathSampler.FindPathByEnum.GLOBALVAR_NAME;
		sampler.pathGlobalVarName = "testPath";
		sampler.sampleBy = axis;
		sampler.Init();

		// For Z at 0.1 the point lies between the last two points (z 0.2 and 0); for X at 3.5
		// between x 3 and 4. The result must match the asked coordinate to two decimals.
		Vector3 point = sampler.SamplePath( at );

		Assert.Equal( at, point[ (int)axis ], 2 );
	}

	// ---- 30. Spawning rows ----

	[Fact]
	public void TheBonusGeneratorSpawnsRegionsOfNormalThenBonusThenOneBarrierRowDownThePath()
	{
		StartGame();
		Make( "JetStream", typeof( Wormhole ) );
		BonusLevelPrefabChooser chooser;
		// Generator hands back an inactive object, so the settings below are in place before it
		// starts.
		GameObject generator = Generator( typeof( JetStreamBonusObjectGenerator ), out chooser );
		JetStreamBonusObjectGenerator bonus = generator.GetComponent<JetStreamBonusObjectGenerator>();
		bonus.numToCreate = 3;
		bonus.objectsPerRegion = 4;
		bonus.barrierDelay = 0.1f;
		bonus.jetStreamRadius = 2f;
		generator.active = true;

		// Rows at 0.2, 0.4, 0.6 s and the barrier 0.1 s later; then the next region waits spawnDelay (1 s).
		Host.Run( 40 );

		// 40 frames are 0.8 s: past the barrier at 0.7 s but before the next region, which starts
		// spawnDelay after it at 1.7 s.
		Assert.Equal( 6, Clones( "Normal" ).Count );
		Assert.Equal( 3, Clones( "Bonus" ).Count + Clones( "Unique" ).Count );
		Assert.Single( Clones( "Barrier" ) );
		foreach ( GameObject row in Clones( "Normal" ) )
		{
			// jetStreamRadius 2 sets the length of each row's offset from the path.
			Assert.Equal( 2f, row.GetComponent<WormholeTween>().variance.magnitude, 3 );
			Assert.True( row.GetComponent<WormholeTween>().playing );
		}

		// 100 more frames bring the total to 2.8 s, enough for the second region and its barrier,
		// so the counts double to 12 rows and 2 barriers.
		Host.Run( 100 );
		// The first row has travelled its second along the path to the near end, at the centre.
		Assert.True( ( Clones( "Normal" )[ 0 ].GetComponent<WormholeTween>().variance - Clones( "Normal" )[ 0 ].transform.position ).magnitude < 0.001f );
		Assert.Equal( 12, Clones( "Normal" ).Count );
		Assert.Equal( 2, Clones( "Barrier" ).Count );
	}

	[Fact]
	public void TheNoiseGeneratorSpawnsRegionAfterRegionWithEveryRareRateRowRare()
	{
		StartGame();
		Make( "JetStream", typeof( Wormhole ) );
		BonusLevelPrefabChooser chooser;
		GameObject generator = Generator( typeof( JetStreamNoiseObjectGenerator ), out chooser );
		JetStreamNoiseObjectGenerator noise = generator.GetComponent<JetStreamNoiseObjectGenerator>();
		noise.objectsPerRegion = 4;
		noise.rareSpawnRate = 2;
		noise.alternateNoisePatterns = true;
		generator.active = true;

		// Region one: rows 0-3 at 0.2, 0.4, 0.6, 0.8 s; region two 1 s later, and so on.
		Host.Run( 150 );

		// 150 frames are 3 s; the eight clones match two regions of four rows.
		Assert.Equal( 6, Clones( "Normal" ).Count );
		Assert.Equal( 2, Clones( "Bonus" ).Count );
	}

	[Theory]
	[InlineData( typeof( JetStreamBonusObjectGenerator ) )]
	[InlineData( typeof( JetStreamNoiseObjectGenerator ) )]
	public void APooledPearlComesBackFromTheTubesFarEndAndCanBeTakenAgain( System.Type type )
	{
		StartGame();
		Make( "JetStream", typeof( Wormhole ) );
		BonusLevelPrefabChooser chooser;
		GameObject generator = Generator( type, out chooser );
		generator.GetComponent<GameObjectGenerator>().objectsPerRegion = 10;
		// The prefab sits under an inactive Assets object, so it never runs as a live object
		// itself; the pool preloads one copy.
		GameObject assets = new GameObject( "Assets" );
		assets.active = false;
		GameObject prefab = Child( assets, "Pearl", typeof( BoxCollider ), typeof( JetStreamCollectable ), typeof( WormholeTween ) );
		prefab.collider.isTrigger = true;
		prefab.GetComponent<Collectable>().type = "pearl";
		prefab.GetComponent<Collectable>().animObject = Child( prefab, "anim", typeof( Animation ) );
		chooser.normalCollectiblePrefab = prefab;
		PoolManagerController pools = Make( "Pools", typeof( PoolManagerController ) ).GetComponent<PoolManagerController>();
		pools.prefabPools = new GameObject[] { prefab };
		pools.poolPreloadCounts = new int[] { 1 };
		// Sending OnTriggerEnter with this player's collider below takes the place of a physics
		// contact.
		GameObject player = Make( "Player", typeof( BoxCollider ), typeof( PlayerCollector ) );
		// The preloaded pearl waits 0.6 s for its first use.
		Host.Run( 30 );
		generator.active = true;

		for ( int use = 1; use <= 2; use++ )
		{
			Host.Run( use == 1 ? 2 : 10 );
			// The name marks a pooled copy in use; with one preloaded, the second pass expects the
			// same pearl sent again from the far end.
			GameObject pearl = GameObject.Find( "Pearl(Clone), Pooled: Used" );
			Vector3[] path = (Vector3[])GlobalVars.GetVariable( "wormholePath" );
			// At most two frames into its second along the tube.
			Vector3 far = path[0] + pearl.GetComponent<WormholeTween>().variance;
			// The pearl must lie within a tenth of the tube's length from its far point, path[0]
			// shifted by the pearl's own offset.
			Assert.True( Vector3.Distance( far, pearl.transform.position ) < 0.1f * Vector3.Distance( far, path[path.Length - 1] ) );
			pearl.SendMessage( "OnTriggerEnter", player.collider );
			Host.Step();
			// pearlCount rises by one per pickup, 1 then 2.
			Assert.Equal( use, (int)GlobalVars.GetVariable( "pearlCount" ) );
		}
	}

	[Fact]
	public void AGeneratorWithAnEndTimeStopsThenLoopsLoopCountMoreSequences()
	{
		StartGame();
		BonusLevelPrefabChooser chooser;
		GameObject generator = Generator( typeof( GameObjectGenerator ), out chooser );
		GameObjectGenerator plain = generator.GetComponent<GameObjectGenerator>();
		plain.endTime = 0.5f;
		plain.loopCount = 1;
		generator.active = true;

		// Spawns at 0.2 and 0.4 s until 0.5; a second sequence 1 s later spawns three in its 0.5 s; then no more.
		Host.Run( 150 );

		// 150 frames (3 s) leave room for a third sequence, so the count of 5 shows that loopCount
		// 1 gives one repeat only.
		Assert.Equal( 5, Clones( "Normal" ).Count );
	}

	// ---- 31. The end of the bonus level ----

	[Fact]
	public void DyingInTheSixthBonusLevelFadesOutGrantsTheAwardAndGoesToTheNextScene()
	{
		StartGame();
		// The level name decides the award: lvl6 sets AWARD_15Complete here, lvl2 below does not.
		GlobalVars.SetVariable( "currentLevel", "lvl6" );
		GameObject player;
		JetStreamEndSequenceController end = EndSequence( "fmv3", out player );
		Host.Step();

		// The death goes to the player only; one frame later the player controller and tube are
		// disabled and the camera bounds cleared.
		player.SendMessage( "OnDeath" );
		Host.Step();

		Assert.False( player.GetComponent<JetStreamPlayerController>().enabled );
		Assert.False( GameObject.Find( "JetStream" ).GetComponent<Wormhole>().enabled );
		Assert.Null( GameObject.Find( "Camera" ).GetComponent<CameraController>().bounds );
		Assert.True( (bool)GlobalVars.GetVariable( "AWARD_15Complete" ) );
		Assert.True( (bool)GlobalVars.GetVariable( "showResults" ) );

		// The fade lasts a second; then the scene changes.
		Host.Run( 60 );
		Assert.Equal( "fmv3", Application.loadedLevelName );
	}

	[Fact]
	public void AnEarlierLevelGivesNoAwardAndAPlayedMovieIsSkippedForTheLevelSelect()
	{
		StartGame();
		GlobalVars.SetVariable( "currentLevel", "lvl2" );
		// With fmv1Played set, the movie scene fmv1 is passed over and the level select loads
		// instead.
		GlobalVars.SetVariable( "fmv1Played", true );
		GameObject player;
		JetStreamEndSequenceController end = EndSequence( "fmv1", out player );
		Host.Step();

		// Play starts the sequence directly, without a death.
		end.Play();
		Host.Run( 60 );

		Assert.False( (bool)GlobalVars.GetVariable( "AWARD_15Complete" ) );
		Assert.Equal( "level_select", Application.loadedLevelName );
	}

	// ---- the objects the bonus scene holds ----

	private static GameObject JetStreamPlayer()
	{
		// Built inactive and activated last, so the controller, crab clips and sound list are all
		// set before its components start.
		GameObject player = new GameObject( "Player" );
		player.active = false;
		JetStreamPlayerController controller = player.AddComponent<JetStreamPlayerController>();
		controller.distFromCenter = 2f;
		controller.easePercentSpeed = 50f;
		controller.crab = Child( player, "Crab", typeof( Animation ) );
		foreach ( string clip in new string[] { "rightIdle", "leftIdle", "death" } )
		{
			AnimationClip animationClip = new AnimationClip();
			animationClip.length = 1f;
			// Each clip gets length 1 and is added under the name the controller plays.
			controller.crab.animation.AddClip( animationClip, clip );
		}
		GameObject sounds = Child( player, "Sounds" );
		// The sound object stays inactive while both sources are added and named, so each has its
		// final name when it starts; Sound() finds them by it.
		sounds.active = false;
		sounds.AddComponent<SoundSource>().name = "jump";
		sounds.AddComponent<SoundSource>().name = "dive";
		sounds.active = true;
		controller.playerSounds = player.AddComponent<PlayerSoundsController>();
		// The list maps the JUMP and DIVE keys to the sources named "jump" and "dive".
		controller.playerSounds.playerSounds = new List<PlayerSound>();
		controller.playerSounds.playerSounds.Add( new PlayerSound( PlayerSound.PlayerSoundKeys.JUMP, sounds, "jump" ) );
		controller.playerSounds.playerSounds.Add( new PlayerSound( PlayerSound.PlayerSoundKeys.DIVE, sounds, "dive" ) );
		player.active = true;
		return player;
	}

	private static GameObject Crab( GameObject player )
	{
		return player.GetComponent<JetStreamPlayerController>().crab;
	}

	private static SoundSource Sound( GameObject player, string name )
	{
		foreach ( SoundSource source in player.GetComponentsInChildren<SoundSource>() )
		{
			if ( source.name == name )
			{
				return source;
			}
		}
		// null when no source has the name.
		return null;
	}

	// An inactive generator with a prefab for each type; the caller sets it up and activates it.
	private static GameObject Generator( System.Type type, out BonusLevelPrefabChooser chooser )
	{
		GameObject generator = new GameObject( "Generator" );
		generator.active = false;
		chooser = generator.AddComponent<BonusLevelPrefabChooser>();
		// Each chooser slot gets its own prefab name, so clones are counted by type;
		// initialSpawnDelay 0, frequency 0.2 and spawnDelay 1 give the row timings the tests'
		// comments use.
		chooser.normalCollectiblePrefab = Prefab( "Normal" );
		chooser.bonusCollectiblePrefab = Prefab( "Bonus" );
		chooser.uniqueCollectiblePrefab = Prefab( "Unique" );
		chooser.barrierPrefab = Prefab( "Barrier" );
		GameObjectGenerator spawner = (GameObjectGenerator)generator.AddComponent( type );
		spawner.initialSpawnDelay = 0f;
		spawner.spawnDelay = 1f;
		spawner.frequency = 0.2f;
		return generator;
	}

	private static GameObject Prefab( string name )
	{
		// Every prefab carries WormholeTween because tests read variance and playing on its
		// clones.
		return Make( name, typeof( WormholeTween ) );
	}

	private static List<GameObject> Clones( string name )
	{
		List<GameObject> found = new List<GameObject>();
		foreach ( Object go in Object.FindObjectsOfType( typeof( GameObject ) ) )
		{
			// Copies get "(Clone)" appended, so the prefabs themselves are not counted.
			if ( go.name == name + "(Clone)" )
			{
				found.Add( (GameObject)go );
			}
		}
		// Sorted by instance id; tests read [0] as the first row spawned, which holds while ids
		// rise with creation.
		found.Sort( delegate( GameObject a, GameObject b ) { return a.GetInstanceID().CompareTo( b.GetInstanceID() ); } );
		return found;
	}

	private static JetStreamEndSequenceController EndSequence( string nextScene, out GameObject player )
	{
		GameObject camera = Make( "Camera", typeof( CameraController ), typeof( BoxCollider ) );
		// The camera's bounds point at its own box collider, so a test can see them cleared to
		// null.
		camera.GetComponent<CameraController>().bounds = camera.GetComponent<BoxCollider>();
		Make( "JetStream", typeof( Wormhole ) );
		player = JetStreamPlayer();
		GameObject sequence = new GameObject( "GameOverSequence" );
		// Inactive until all four fields are set, as with the player.
		sequence.active = false;
		JetStreamEndSequenceController end = sequence.AddComponent<JetStreamEndSequenceController>();
		end.camera = GameObject.Find( "Camera" );
		end.jetStream = GameObject.Find( "JetStream" );
		end.player = player;
		end.nextScene = nextScene;
		sequence.active = true;
		return end;
	}
}
