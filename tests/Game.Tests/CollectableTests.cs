/*
 * Checks pickups, scoring and pooling of collectables by building the player, prefabs and pool
 * controllers in code, sending OnTriggerEnter and OnCollectItem messages by hand and stepping the
 * host. Scores, counts, the multiplier and award flags are read back from GlobalVars through Var
 * and Flag, and pool state from the GameObjectPoolManager singleton. Each test that uses Pools
 * steps a frame before asking for objects. Most tests call StartGame and step once after building,
 * so the scripts have started before the first message arrives; the sprite, cap-marker and pool
 * tests skip StartGame. Paths are shown or hidden by moving the left and right bound transforms
 * that their VisibleListener is given.
 */
using UnityEngine;
using Xunit;

public class CollectableTests : GameTest
{
	/// <summary>The player as the pickups need it: a collider, Collector and PlayerCollector with the prefab's points.</summary>
	private static PlayerCollector Player()
	{
		PlayerCollector player = Make( "Player", typeof( BoxCollider ), typeof( PlayerCollector ) ).GetComponent<PlayerCollector>();
		// Points per type: pearl 10, sand dollar 5, starfish 20, cap 100. The expected scores
		// below are these points times a multiplier, e.g. a first pearl's 20 is 10 × 2.
		player.PearlPoints = 10;
		player.SandDollarPoints = 5;
		player.StarfishPoints = 20;
		player.CokeCapPoints = 100;
		return player;
	}

	/// <summary>A collectable prefab (held under an inactive object, as an asset runs no script): trigger, renderer, sound, and an anim object with a 0.1 s "collect" clip.</summary>
	private static GameObject Prefab( string type )
	{
		GameObject assets = new GameObject( "Assets" );
		assets.active = false;
		GameObject prefab = Child( assets, type, typeof( MeshRenderer ), typeof( AudioSource ), typeof( Collectable ) );
		prefab.collider.isTrigger = true;
		Collectable collectable = prefab.GetComponent<Collectable>();
		collectable.type = type;
		collectable.affectPitch = true;
		collectable.animObject = Child( prefab, "anim", typeof( Animation ) );
		collectable.animObject.animation.playAutomatically = false;
		// With playAutomatically off, the clip runs only when a pickup starts it; the tests step
		// ten frames for it to end.
		collectable.animObject.animation.AddClip( new AnimationClip { length = 0.1f }, "collect" );
		return prefab;
	}

	private static PoolManagerController Pools( GameObject prefab, int count )
	{
		PoolManagerController pools = Make( "Pools", typeof( PoolManagerController ) ).GetComponent<PoolManagerController>();
		// Parallel arrays: the count at an index is the preload for the prefab at the same index.
		pools.prefabPools = new GameObject[] { prefab };
		pools.poolPreloadCounts = new int[] { count };
		return pools;
	}

	/// <summary>A pooled collectable, handed out and keyed to its prefab as GameObjectGenerator does.</summary>
	private static Collectable Pooled( GameObject prefab )
	{
		Collectable collectable = GameObjectPoolManager.GetPoolManager().Instantiate( prefab ).GetComponent<Collectable>();
		collectable.prefabType = prefab;
		return collectable;
	}

	private static int Var( string name )
	{
		// Explicit unboxing: the stored value must be a boxed int exactly, or the cast throws
		// InvalidCastException, even for a boxed long or float.
		return (int)GlobalVars.GetVariable( name );
	}

	private static bool Flag( string name )
	{
		return (bool)GlobalVars.GetVariable( name );
	}

	[Fact]
	public void PickingUpAPooledPearlScoresItPlaysCollectAndReturnsItToThePoolWhenTheAnimationEnds()
	{
		StartGame();
		PlayerCollector player = Player();
		GameObject prefab = Prefab( "pearl" );
		Pools( prefab, 1 );
		// A frame lets the pool controller preload before Pooled asks the manager for an object.
		Host.Step();
		Collectable pearl = Pooled( prefab );
		Host.Step();

		pearl.SendMessage( "OnTriggerEnter", player.collider );
		Host.Step();

		Assert.Equal( 1, Var( "pearlCount" ) );
		// One pearl at the first raised multiplier: 10 points × 2 = 20.
		Assert.Equal( 20, Var( "score" ) );
		Assert.True( pearl.audio.isPlaying );
		Assert.True( pearl.animObject.animation.IsPlaying( "collect" ) );
		// Still shown while the collect clip runs; it is expected hidden only once the clip has
		// ended.
		Assert.True( pearl.renderer.enabled );
		Assert.False( GameObjectPoolManager.GetPoolManager().IsAvailable( prefab ) );

		Host.Run( 10 );

		Assert.False( pearl.renderer.enabled );
		Assert.True( GameObjectPoolManager.GetPoolManager().IsAvailable( prefab ) );
		// The name suffix tracks pool state: ", Pooled" when back in the pool, ", Pooled: Used"
		// while handed out, as the pool test below checks.
		Assert.EndsWith( ", Pooled", pearl.name );
	}

	[Fact]
	public void AStarfishPlacedInTheLevelIsOnlyHiddenOnceTaken()
	{
		StartGame();
		PlayerCollector player = Player();
		// Instantiated directly, not through a pool, as a starfish placed in a level would be;
		// after pickup it is expected hidden with its script turned off rather than returned
		// anywhere.
		Collectable starfish = ( (GameObject)Object.Instantiate( Prefab( "starfish" ) ) ).GetComponent<Collectable>();
		Host.Step();

		starfish.SendMessage( "OnTriggerEnter", player.collider );
		Host.Run( 10 );

		Assert.Equal( 20, Var( "score" ) );
		Assert.False( starfish.renderer.enabled );
		Assert.False( starfish.isScriptActive );
	}

	[Fact]
	public void APickupCountsOnceForACollectorOnlyAndRaisesThePitchWhileTheMultiplierRuns()
	{
		StartGame();
		PlayerCollector player = Player();
		GameObject prefab = Prefab( "pearl" );
		Pools( prefab, 3 );
		Host.Step();
		Collectable sandDollar = Pooled( prefab );
		sandDollar.type = "sand_dollar";
		Collectable first = Pooled( prefab );
		Collectable second = Pooled( prefab );
		Host.Step();

		// A collider with no collector on it must not count.
		first.SendMessage( "OnTriggerEnter", Make( "Rock", typeof( BoxCollider ) ).collider );
		Assert.Equal( 0, Var( "pearlCount" ) );

		// A sand dollar leaves the multiplier at 1, which drops the pitch to its floor; pearls raise both.
		sandDollar.SendMessage( "OnTriggerEnter", player.collider );
		Assert.Equal( 0.7f, sandDollar.audio.pitch, 3 );
		first.SendMessage( "OnTriggerEnter", player.collider );
		// Sent twice to the same pearl, yet pearlCount below is 2 for first and second together,
		// so one pickup counts once.
		first.SendMessage( "OnTriggerEnter", player.collider );
		second.SendMessage( "OnTriggerEnter", player.collider );

		Assert.Equal( 2, Var( "pearlCount" ) );
		// Each pearl raises the pitch a step of 0.05: 0.75 for the first, 0.8 for the second.
		Assert.Equal( 0.75f, first.audio.pitch, 3 );
		Assert.Equal( 0.8f, second.audio.pitch, 3 );
	}

	[Fact]
	public void TheWhipCollectsOnlyWhileItIsShown()
	{
		StartGame();
		PlayerCollector player = Player();
		GameObject whip = Child( player.gameObject, "whip", typeof( MeshRenderer ), typeof( Collector ) );
		whip.GetComponent<Collector>().playerCollector = player;
		// Hidden before the controller is added, so after one step the whip's collider is expected
		// off along with its renderer.
		whip.renderer.enabled = false;
		whip.AddComponent<WhipCollectorController>();
		Host.Step();

		Assert.False( whip.collider.enabled );
		// An item sent straight to the hidden whip is not counted.
		whip.SendMessage( "OnCollectItem", "pearl" );
		Assert.Equal( 0, Var( "pearlCount" ) );

		whip.renderer.enabled = true;
		Host.Step();
		GameObject prefab = Prefab( "pearl" );
		Pools( prefab, 1 );
		Host.Step();
		Collectable pearl = Pooled( prefab );
		Host.Step();
		pearl.SendMessage( "OnTriggerEnter", whip.collider );

		Assert.True( whip.collider.enabled );
		Assert.Equal( 1, Var( "pearlCount" ) );
	}

	[Fact]
	public void PickupsScorePointsTimesTheRaisedMultiplierUntilItTimesOut()
	{
		StartGame();
		PlayerCollector player = Player();
		Host.Step();

		player.SendMessage( "OnCollectItem", "pearl" );
		player.SendMessage( "OnCollectItem", "pearl" );
		player.SendMessage( "OnCollectItem", "sand_dollar" );
		player.SendMessage( "OnCollectItem", "starfish" );

		// The sand dollar's 20 is its 5 points × 4, the starfish's 100 its 20 points × 5, and the
		// total 180 = 60 + 20 + 100.
		Assert.Equal( new[] { 2, 60, 1, 20, 1, 100, 180, 5 }, new[] { Var( "pearlCount" ), Var( "pearlScore" ), Var( "sandDollarCount" ), Var( "sandDollarScore" ), Var( "starfishCount" ), Var( "starfishScore" ), Var( "score" ), Var( "multiplier" ) } );

		// The multiplier still holds after 90 frames; the loop then allows at most 20 more frames
		// for it to fall to 1, so the time-out lies between those counts.
		Host.Run( 90 );
		Assert.Equal( 5, Var( "multiplier" ) );
		for ( int frame = 0; frame < 20 && Var( "multiplier" ) != 1; frame++ )
		{
			Host.Step();
		}
		Assert.Equal( 1, Var( "multiplier" ) );

		// The first pickup after the time-out starts again from 1.
		player.SendMessage( "OnCollectItem", "pearl" );
		Assert.Equal( 2, Var( "multiplier" ) );
		// 180 from before plus one pearl at multiplier 2.
		Assert.Equal( 200, Var( "score" ) );
	}

	[Fact]
	public void ARetryAfterADeathStartsTheRunsScoreAndMultiplierAgain()
	{
		StartGame();
		GlobalVars.SetVariable( "currentLevel", "lvl1" );
		PlayerCollector player = Player();
		Host.Step();
		player.SendMessage( "OnCollectItem", "pearl" );
		player.SendMessage( "OnCollectItem", "coke_cap" );

		// Restore stands for the retry after a death; score, counts, cap score and cap flag are
		// all expected back at their start values.
		SceneStateManager.Restore();
		Assert.Equal( new[] { 0, 0, 0, 1 }, new[] { Var( "score" ), Var( "pearlCount" ), Var( "cokeCapScore" ), Var( "multiplier" ) } );
		Assert.False( Flag( "gotCokeCap" ) );
		player.SendMessage( "OnCollectItem", "pearl" );

		Assert.Equal( 2, Var( "multiplier" ) );
		Assert.Equal( 20, Var( "score" ) );
	}

	[Fact]
	public void AMultiplierOf200GrantsAward10()
	{
		StartGame();
		PlayerCollector player = Player();
		// With this per-pearl value, two pearls are expected to reach exactly 200; one is not
		// enough for the award.
		player.PearlMultiplier = 100;
		Host.Step();

		player.SendMessage( "OnCollectItem", "pearl" );
		Assert.False( Flag( "AWARD_10Complete" ) );
		player.SendMessage( "OnCollectItem", "pearl" );

		Assert.Equal( 200, Var( "multiplier" ) );
		Assert.True( Flag( "AWARD_10Complete" ) );
	}

	[Fact]
	public void CollectingTheCapMarksTheLevelScoresItAndHoldsTheMultiplierLonger()
	{
		StartGame();
		GlobalVars.SetVariable( "currentLevel", "lvl1" );
		PlayerCollector player = Player();
		Host.Step();

		player.SendMessage( "OnCollectItem", "pearl" );
		player.SendMessage( "OnCollectItem", "coke_cap" );

		Assert.True( Flag( "gotCokeCap" ) );
		Assert.True( Flag( "lvl1CokeCap" ) );
		Assert.False( Flag( "AWARD_6Complete" ) );
		// The cap's 100 points times the pearl's multiplier of 2; the total 220 adds the pearl's
		// 20.
		Assert.Equal( 200, Var( "cokeCapScore" ) );
		Assert.Equal( 220, Var( "score" ) );

		// Held past 300 frames but gone by 420, longer than the pearl-only multiplier, which fell
		// within 110 frames in the test above.
		Host.Run( 300 );
		Assert.Equal( 2, Var( "multiplier" ) );
		Host.Run( 120 );
		Assert.Equal( 1, Var( "multiplier" ) );
	}

	[Fact]
	public void TheCapOfTheLastLevelWithoutOneGrantsAward6()
	{
		StartGame();
		// Levels 1 to 5 already hold their cap, so lvl6 is the only level left without one.
		for ( int level = 1; level <= 5; level++ )
		{
			GlobalVars.SetVariable( "lvl" + level + "CokeCap", true );
		}
		GlobalVars.SetVariable( "currentLevel", "lvl6" );
		PlayerCollector player = Player();
		Host.Step();

		player.SendMessage( "OnCollectItem", "coke_cap" );

		Assert.True( Flag( "AWARD_6Complete" ) );
	}

	[Fact]
	public void TheCapMarkerSnapsOntoTheCapOnly()
	{
		GameObject cap = Make( "cap", typeof( BoxCollider ) );
		cap.transform.position = new Vector3( 4, 5, 0 );
		GameObject marker = Make( "marker", typeof( BoxCollider ), typeof( CokeCapSnapPosition ) );
		marker.GetComponent<CokeCapSnapPosition>().cokeCapObject = cap;
		Host.Step();

		// A rock's collider leaves the marker at the origin; only the collider of cokeCapObject
		// moves it onto the cap.
		marker.SendMessage( "OnTriggerEnter", Make( "Rock", typeof( BoxCollider ) ).collider );
		Assert.Equal( Vector3.zero, marker.transform.position );
		marker.SendMessage( "OnTriggerEnter", cap.collider );
		Assert.Equal( new Vector3( 4, 5, 0 ), marker.transform.position );
	}

	/// <summary>A path at x 30 through nodes, under a pool controller with 4 sand dollars and 2 starfish, seen from left to
	/// right (at 0 and 20: out of view).</summary>
	private static CollectablePath Path( CollectablePath.StarfishPlacement placement, out Transform left, out Transform right, params Vector3[] nodes )
	{
		GameObject sandDollar = Prefab( "sand_dollar" );
		GameObject starfish = Prefab( "starfish" );
		CollectablePathPoolController controller = Make( "Collectables", typeof( CollectablePathPoolController ) ).GetComponent<CollectablePathPoolController>();
		controller.prefabDataList = new System.Collections.Generic.List<CollectablePathPoolController.PrefabData>
		{
			new CollectablePathPoolController.PrefabData { prefab = sandDollar, preloadAmount = 4 },
			new CollectablePathPoolController.PrefabData { prefab = starfish, preloadAmount = 2 }
		};
		GameObject pathObject = Child( controller.gameObject, "path", typeof( CollectablePath ) );
		pathObject.transform.position = new Vector3( 30, 0, 0 );
		pathObject.GetComponent<iTweenPath>().nodes.AddRange( nodes );
		CollectablePath path = pathObject.GetComponent<CollectablePath>();
		path.starfishPlacement = placement;
		path.sanddollarPrefab = sandDollar;
		path.starfishPrefab = starfish;
		left = Make( "left" ).transform;
		right = Make( "right" ).transform;
		// Out of view: the right bound at x 20 lies left of the path's start at x 30.
		right.position = new Vector3( 20, 0, 0 );
		VisibleListener view = pathObject.GetComponent<VisibleListener>();
		view.leftBound = left;
		view.rightBound = right;
		return path;
	}

	private static Collectable[] Shown()
	{
		Transform group = GameObject.Find( "grp_Collectables_dynamic" ).transform;
		return System.Array.FindAll( group.GetComponentsInChildren<Collectable>(), c => c.renderer.enabled );
	}

	[Fact]
	public void APathFillsFromThePoolsWhenItComesIntoViewAndGivesThemBackWhenItLeaves()
	{
		StartGame();
		PlayerCollector player = Player();
		Transform left, right;
		CollectablePath path = Path( CollectablePath.StarfishPlacement.END, out left, out right, Vector3.zero, new Vector3( 5, 2, 0 ), new Vector3( 10, 0, 0 ) );
		GameObject sandDollar = path.sanddollarPrefab;
		GameObject starfish = path.starfishPrefab;
		Host.Run( 2 );
		Assert.False( path.IsVisible );

		// Moving the right bound to x 35 brings the path's start into view, so it fills within two
		// frames.
		right.position = new Vector3( 35, 0, 0 );
		Host.Run( 2 );

		Transform group = GameObject.Find( "grp_Collectables_dynamic" ).transform;
		Collectable[] shown = Shown();
		// Four sand dollars and one starfish out of preloads of 4 and 2.
		Assert.Equal( 5, shown.Length );
		Assert.All( shown, c => Assert.Equal( LayerMask.NameToLayer( "Collectables" ), c.gameObject.layer ) );
		Assert.All( shown, c => Assert.Same( path, c.ParentPath ) );
		Assert.Equal( new[] { "sand_dollar", "sand_dollar", "sand_dollar", "sand_dollar", "starfish" }, System.Array.ConvertAll( shown, c => c.type ) );
		// Nodes are offset by the path's x of 30: the first node (0,0,0) gives (30,0,0) and the
		// last, (10,0,0), gives the starfish's (40,0,0).
		Assert.Equal( new Vector3( 30, 0, 0 ), shown[0].transform.position );
		Assert.Equal( new Vector3( 40, 0, 0 ), shown[4].transform.position );

		// A picked-up item goes back through its path, which does not fill its place again.
		shown[1].SendMessage( "OnTriggerEnter", player.collider );
		Host.Run( 10 );
		Assert.Null( shown[1].ParentPath );
		// All four sand dollars were in use; the picked one back makes one available, and the path
		// leaves its place empty.
		Assert.Equal( 1, GameObjectPoolManager.GetPoolManager().GetPool( sandDollar ).GetAvailableCount() );
		Assert.Equal( 1, Var( "sandDollarCount" ) );

		// Both bounds past the path's end at x 40 take it out of view, which is expected to return
		// all 4 sand dollars and both starfish.
		left.position = new Vector3( 50, 0, 0 );
		right.position = new Vector3( 90, 0, 0 );
		Host.Run( 2 );

		Assert.False( path.IsVisible );
		Assert.Equal( 4, GameObjectPoolManager.GetPoolManager().GetPool( sandDollar ).GetAvailableCount() );
		Assert.Equal( 2, GameObjectPoolManager.GetPoolManager().GetPool( starfish ).GetAvailableCount() );
		Assert.DoesNotContain( group.GetComponentsInChildren<Collectable>(), c => c.renderer.enabled );
	}

	[Fact]
	public void AFlatHighLowPathTakesAStarfishAtEachEndAndADestroyedPathLeavesTheList()
	{
		StartGame();
		Transform left, right;
		CollectablePath path = Path( CollectablePath.StarfishPlacement.HIGHLOW, out left, out right, Vector3.zero, new Vector3( 10, 0, 0 ) );
		right.position = new Vector3( 35, 0, 0 );
		Host.Run( 2 );

		// Two nodes on one height: a starfish on each end and three sand dollars between.
		Assert.True( path.IsComplete );
		Assert.Equal( new[] { "starfish", "sand_dollar", "sand_dollar", "sand_dollar", "starfish" }, System.Array.ConvertAll( Shown(), c => c.type ) );

		Object.Destroy( path.gameObject );
		Host.Step();
		// The static list of paths drops a destroyed path within one frame.
		Assert.DoesNotContain( path, CollectablePath.collectablePaths );
	}

	[Fact]
	public void APickupPlaysTheNextCopyOfItsSpriteBurstAtThePickup()
	{
		// A static flag keeps its value between tests in the same process, so it is cleared here
		// for the sprites to be made again.
		CollectableAnimSprite.spritesCreated = false;
		GameObject sprites = Make( "CollectableSprites" );
		GameObject burst = Child( sprites, "pearlSpritePrefab", typeof( MeshRenderer ), typeof( AnimatedSprite3D ) );
		burst.GetComponent<AnimatedSprite3D>().frameCount = 5;
		Child( burst, "sparks", typeof( ParticleSystem ) );
		GameObject pearl = Make( "pearl", typeof( BoxCollider ), typeof( CollectableAnimSprite ) );
		pearl.transform.position = new Vector3( 7, 1, 0 );
		pearl.GetComponent<CollectableAnimSprite>().spriteIndex = 2;
		pearl.GetComponent<CollectableAnimSprite>().spriteOffset = new Vector3( 0, 1, 0 );
		Host.Run( 2 );
		// The template burst is expected inactive once the sprites are made; a pickup plays a copy
		// of it.
		Assert.False( burst.active );

		pearl.SendMessage( "OnTriggerEnter", Make( "Player", typeof( BoxCollider ) ).collider );

		AnimatedSprite3D[] copies = System.Array.FindAll( (AnimatedSprite3D[])Object.FindObjectsOfType( typeof( AnimatedSprite3D ) ), s => s.IsPlaying );
		Assert.Single( copies );
		// The pearl's position plus its spriteOffset: (7,1,0) + (0,1,0).
		Assert.Equal( new Vector3( 7, 2, 0 ), copies[0].transform.position );
		Assert.True( copies[0].renderer.enabled );
		Assert.True( copies[0].GetComponentInChildren<ParticleSystem>().isPlaying );
		Host.Run( 10 );
		// The five-frame burst is expected to have hidden its copy within ten frames.
		Assert.False( copies[0].renderer.enabled );
	}

	[Fact]
	public void APoolPreloadsHiddenHandsOutStealsTheOldestWhenFullAndChecksInOnReset()
	{
		GameObject prefab = Prefab( "pearl" );
		Pools( prefab, 2 );
		Host.Step();
		GameObjectPoolManager manager = GameObjectPoolManager.GetPoolManager();
		GameObjectPool pool = manager.GetPool( prefab );
		Assert.Equal( 2, pool.GetAvailableCount() );

		GameObject a = manager.GetObject( prefab );
		GameObject b = manager.GetObject( prefab );
		Assert.True( a.renderer.enabled );
		Assert.EndsWith( ", Pooled: Used", a.name );
		// Both preloaded objects are in use, so a further GetObject takes back the oldest, a, then
		// b.
		Assert.Same( a, manager.GetObject( prefab ) );
		Assert.Same( b, manager.GetObject( prefab ) );

		manager.Destroy( prefab, a );
		Assert.False( a.renderer.enabled );
		Assert.EndsWith( ", Pooled", a.name );
		// Instantiate hands out the freed a first; with none free the next call makes a new c and
		// the pool grows to 3, where GetObject above stole instead.
		Assert.Same( a, manager.Instantiate( prefab ) );
		GameObject c = manager.Instantiate( prefab );
		Assert.Equal( 3, pool.GetCount() );

		SceneStateManager.Restore();

		// Restore checks in all three objects, used or not, and hides them.
		Assert.Equal( 3, pool.GetAvailableCount() );
		Assert.DoesNotContain( new[] { a, b, c }, o => o.renderer.enabled );
	}
}
