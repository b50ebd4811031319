/*
 * Covers the side-scrolling runner: input from mouse, touch and the HUD buttons, and the state
 * machine through IDLE, JUMPING, GLIDING, AIR_DIVING, DIVING and SPEED_FLOATING. It also covers
 * the per-frame physics and the sounds, animations, checkpoints, deaths, force volumes, paths and
 * trails tied to it. Each test calls Level first, which starts the game, optionally adds the HUD,
 * builds the player and keeps it and its SideScrollPlayerController in fields for the helpers.
 * Inputs set on Host take effect on the next frame, so each check follows a Step or Run. A death
 * stops time (timeScale 0), so tests step until it returns to 1 before checking the respawn.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using State = SideScrollPlayerController.PlayerState;
using Key = PlayerSound.PlayerSoundKeys;

public class PlayerTests : GameTest
{
	GameObject player;
	SideScrollPlayerController runner;

	// The level's HUD and player, run until the spawn has handed input back (the player passed the spawn point).
	void Level( bool hud = true )
	{
		StartGame();
		// BoatVars is set through its type, so it is reset here for each level.
		BoatVars.IsPlayerOnBoat = false;
		if ( hud )
		{
			Scenes.Hud();
		}
		player = Scenes.Player();
		runner = player.GetComponent<SideScrollPlayerController>();
		Host.Run( 4 );
	}

	void Mouse( int button, bool held, int frames = 1 )
	{
		// The button stays in the given state for every frame run; a new jump needs a release in
		// between, as the double-jump tests do.
		Host.SetMouseButton( button, held );
		Host.Run( frames );
	}

	bool Playing( Key key )
	{
		return player.GetComponent<PlayerSoundsController>().GetSoundSource( key ).isPlaying;
	}

	Animation Anim( string child )
	{
		// Paths are relative to the object named "Player", for example "Crab" or "Whip/WhipAnim".
		return GameObject.Find( "Player/" + child ).animation;
	}

	[Fact]
	public void LeftMouseJumpsRightMouseDivesAndPressesInTheIgnoreRectDoNothing()
	{
		Level();
		SideScrollPlayerInput input = player.GetComponent<SideScrollPlayerInput>();
		// (1850, 1000) falls inside the ignore rect, so the press leaves the runner IDLE.
		Host.MousePosition = new Vector3( 1850, 1000, 0 );
		Mouse( 0, true );
		Assert.Equal( State.IDLE, runner.State );

		// The button is still held; moving the pointer out of the rect is enough to jump on the
		// next frame, with no new press.
		Host.MousePosition = new Vector3( 500, 500, 0 );
		Host.Step();
		Assert.True( input.isJumpButtonDown );
		Assert.Equal( State.JUMPING, runner.State );

		Mouse( 0, false );
		Mouse( 1, true );
		Assert.True( input.isDiveButtonDown );
		Assert.Equal( State.AIR_DIVING, runner.State );
	}

	[Fact]
	public void TouchesOnTheLeftHalfJumpAndOnTheRightHalfDive()
	{
		Host.Platform = RuntimePlatform.Android;
		// Level(false) leaves out the HUD, so touches are read by screen half; a Stationary touch
		// counts as held as well as a Began one.
		Level( false );
		Host.SetTouches( Host.MakeTouch( new Vector2( 300, 500 ), TouchPhase.Began ) );
		Host.Step();
		Assert.Equal( State.JUMPING, runner.State );

		Host.SetTouches( Host.MakeTouch( new Vector2( 1600, 500 ), TouchPhase.Stationary ) );
		Host.Step();
		Assert.Equal( State.AIR_DIVING, runner.State );
	}

	[Fact]
	public void WithTheHudOnATouchDeviceOnlyItsButtonsJumpAndDive()
	{
		Host.Platform = RuntimePlatform.Android;
		Level();
		// With the HUD present a right-side touch away from its buttons does nothing; (150, 150)
		// and (1770, 150) hit its jump and dive buttons.
		Host.SetTouches( Host.MakeTouch( new Vector2( 1600, 800 ), TouchPhase.Began ) );
		Host.Step();
		Assert.Equal( State.IDLE, runner.State );

		Host.SetTouches( Host.MakeTouch( new Vector2( 150, 150 ), TouchPhase.Began ) );
		Host.Step();
		Assert.Equal( State.JUMPING, runner.State );
		Host.SetTouches( Host.MakeTouch( new Vector2( 1770, 150 ), TouchPhase.Began ) );
		Host.Step();
		Assert.Equal( State.AIR_DIVING, runner.State );
	}

	[Fact]
	public void TheRunnerAutoRunsAndJumpsTwiceAtMost()
	{
		Level();
		float x = player.transform.position.x;
		Host.Step();
		// One frame of auto-run moves x by between speed - 1 and speed.
		Assert.InRange( player.transform.position.x - x, runner.speed - 1, runner.speed );

		Mouse( 0, true, 3 );
		Assert.Equal( State.JUMPING, runner.State );
		Assert.True( Playing( Key.JUMP ) );
		Assert.True( Anim( "Crab" ).IsPlaying( "jump" ) );
		// Release and press again for the double jump, which sets velocity.y to exactly
		// jumpSpeedStart.
		Mouse( 0, false );
		Mouse( 0, true );
		Assert.Equal( runner.jumpSpeedStart, runner.velocity.y );
		Assert.True( Playing( Key.JUMP_2X ) );
		Host.Step();
		// The "jump2x" clip shows one frame after the sound starts.
		Assert.True( Anim( "Crab" ).IsPlaying( "jump2x" ) );

		Mouse( 0, false );
		// A third press gives no jump: velocity.y stays below jumpSpeedStart and the state stays
		// JUMPING.
		Mouse( 0, true );
		Assert.True( runner.velocity.y < runner.jumpSpeedStart );
		Assert.Equal( State.JUMPING, runner.State );
	}

	[Fact]
	public void AfterTheSecondJumpAHeldPressGlidesWithTheWhipShownUntilJustAfterTheGlideEnds()
	{
		Level();
		Mouse( 0, true );
		Mouse( 0, false );
		Mouse( 0, true );
		// Two jumps, then 55 released frames (1.1 s) before the hold that starts the glide.
		Mouse( 0, false, 55 );
		Renderer whip = GameObject.Find( "Player/Whip/WhipAnim/WhipMesh" ).renderer;

		Mouse( 0, true, 5 );
		Assert.Equal( State.GLIDING, runner.State );
		Assert.True( Playing( Key.GLIDE_START ) );
		Assert.True( whip.enabled );

		// 45 frames of gliding; the release then plays GLIDE_END with the whip still shown, and 12
		// frames later the "glide_end" clip runs and the mesh is hidden.
		Host.Run( 45 );
		Mouse( 0, false, 2 );
		Assert.True( Playing( Key.GLIDE_END ) );
		Assert.True( whip.enabled );
		Host.Run( 12 );
		Assert.True( Anim( "Whip/WhipAnim" ).IsPlaying( "glide_end" ) );
		Assert.False( whip.enabled );
	}

	[Fact]
	public void DivingAboveTheWaterAirDivesAndAJumpDeepBelowSpeedFloatsBackUp()
	{
		Level();
		Mouse( 1, true );
		Assert.Equal( State.AIR_DIVING, runner.State );
		Assert.True( Playing( Key.AIR_DIVE ) );
		// Three frames carry the runner below speedFloatMinHeight, where the air dive turns into
		// DIVING.
		Host.Run( 3 );
		Assert.True( player.transform.position.y < runner.speedFloatMinHeight );
		Assert.Equal( State.DIVING, runner.State );
		Assert.True( Playing( Key.DIVE ) );

		Mouse( 1, false );
		// A jump while deep starts the speed float; the loop steps at most 50 frames until the
		// runner is above the surface, and one frame more returns it to IDLE.
		Mouse( 0, true );
		Assert.Equal( State.SPEED_FLOATING, runner.State );
		Assert.True( Playing( Key.SPEED_FLOAT ) );
		for ( int i = 0; i < 50 && player.transform.position.y <= 0; i++ )
		{
			Host.Step();
		}
		Host.Step();
		Assert.Equal( State.IDLE, runner.State );
	}

	[Fact]
	public void AHeldDiveThatRisesAboveTheWaterStaysADive()
	{
		Level();
		// A dive risen just above the surface (as after a speed float), with the air dive not yet spent.
		runner.state = State.DIVING;
		player.transform.position = new Vector3( player.transform.position.x, 0.5f, 0 );
		runner.velocity.y = 0;
		Mouse( 1, true );
		Assert.Equal( State.DIVING, runner.State );
	}

	[Fact]
	public void GravityPullsAboveTheWaterBuoyancyLiftsBelowAndTheRunnerSnapsToTheNearestLane()
	{
		Level();
		// Lanes at z 0 and 5; from z 4 the nearest is 5, and one frame moves a quarter of the gap:
		// 4 + 0.25 × 1 = 4.25.
		runner.zSnapPositions = new float[] { 0, 5 };
		Vector3 at = player.transform.position;
		player.transform.position = new Vector3( at.x, 2, 4 );
		float vy = runner.velocity.y;
		Host.Step();
		// Above the water gravity is 3/1.05 per second; over 0.02 s, vy 0 becomes (0 - 0.0571) /
		// 1.02 ≈ -0.0560, the division by 1.02 damping it.
		Assert.Equal( ( vy - 3 / 1.05f * 0.02f ) / 1.02f, runner.velocity.y, 4 );
		Assert.Equal( 4.25f, player.transform.position.z, 4 );

		player.transform.position = new Vector3( at.x, -1.5f, 4 );
		vy = runner.velocity.y;
		Host.Step();
		// Below the water the step adds 1/1.2 × 0.02 ≈ 0.0167 before the same damping.
		Assert.Equal( ( vy + 1 / 1.2f * 0.02f ) / 1.02f, runner.velocity.y, 4 );
	}

	[Fact]
	public void StoppingTheTimersStopsThemAllAndAGlideCanStillGetReady()
	{
		Level();
		Mouse( 0, true );
		Mouse( 0, false );
		Mouse( 0, true );
		Mouse( 0, false );
		// With the timers stopped, the two jumps, wait and hold that glide elsewhere leave the
		// runner JUMPING.
		player.SendMessage( "OnChangeTimersStopped" );
		Host.Run( 55 );
		Mouse( 0, true, 5 );
		Assert.Equal( State.JUMPING, runner.State );

		Mouse( 0, false );
		// Forced to IDLE as a landing; the full sequence then glides again.
		runner.state = State.IDLE; // landed
		Mouse( 0, true );
		Mouse( 0, false );
		Mouse( 0, true );
		Mouse( 0, false, 55 );
		Mouse( 0, true, 5 );
		Assert.Equal( State.GLIDING, runner.State );
	}

	[Fact]
	public void BumpingAWallSendsTheRunnerBackWithABumpAndTheTweenRecoversItsSpeed()
	{
		Level();
		GameObject wall = Make( "Wall", typeof( BoxCollider ) );
		ControllerColliderHit hit = new ControllerColliderHit();
		hit.collider = wall.collider;
		hit.point = player.transform.position;
		hit.moveDirection = Vector3.right;
		hit.normal = Vector3.up;
		// A hit whose normal points up, a floor, leaves velocity.x at speed.
		player.SendMessage( "OnControllerColliderHit", hit );
		Assert.Equal( runner.speed, runner.velocity.x );

		// A left normal, a wall ahead, sends the runner back at -speed - bounceMinSpeed.
		hit.normal = Vector3.left;
		player.SendMessage( "OnControllerColliderHit", hit );
		Assert.Equal( -runner.speed - runner.bounceMinSpeed, runner.velocity.x );
		Assert.True( Anim( "Crab" ).IsPlaying( "bump" ) );
		Assert.True( Playing( Key.BUMP ) );

		// After 25 frames velocity.x is still recovering between -speed and speed - 1; by 55
		// frames it is back to speed.
		Host.Run( 25 );
		Assert.InRange( runner.velocity.x, -runner.speed, runner.speed - 1 );
		Host.Run( 30 );
		Assert.Equal( runner.speed, runner.velocity.x, 3 );
	}

	[Fact]
	public void TheBallBobsAfterAJumpSinksInALeaveZoneAndRisesBackInAReturnZone()
	{
		Level();
		Transform ball = GameObject.Find( "Player/Ball" ).transform;
		// Over 60 frames after a jump the ball dips below -1 and settles back at 1.
		Mouse( 0, true );
		float lowest = float.MaxValue;
		for ( int i = 0; i < 60; i++ )
		{
			Host.Step();
			lowest = Mathf.Min( lowest, ball.position.y );
		}
		Assert.True( lowest < -1 );
		Assert.Equal( 1, ball.position.y, 3 );

		GameObject zone = Make( "LeaveZone", typeof( BoxCollider ), typeof( BallTriggerController ) );
		zone.transform.localScale = new Vector3( 30, 1, 1 );
		// A leave zone with ballLeaveHeight 4 takes the ball to -4 within 20 frames; the same zone
		// switched to RETURN brings it back to 1.
		zone.GetComponent<BallTriggerController>().ballLeaveHeight = 4;
		player.SendMessage( "OnTriggerEnter", zone.collider );
		Host.Run( 20 );
		Assert.Equal( -4, ball.position.y, 3 );

		zone.GetComponent<BallTriggerController>().ballTriggerType = BallTriggerController.BallTriggerTypes.RETURN;
		player.SendMessage( "OnTriggerEnter", zone.collider );
		Host.Run( 20 );
		Assert.Equal( 1, ball.position.y, 3 );

		// A zone of no width: the ball goes straight to its limit and stops there.
		zone.transform.localScale = new Vector3( 0, 1, 1 );
		zone.GetComponent<BallTriggerController>().ballTriggerType = BallTriggerController.BallTriggerTypes.LEAVE;
		player.SendMessage( "OnTriggerEnter", zone.collider );
		// Every frame is checked, not only the last, so a dip past -4 shows up.
		for ( int i = 0; i < 20; i++ )
		{
			Host.Step();
			Assert.True( ball.position.y >= -4.001f );
		}
	}

	[Fact]
	public void AnAnimationOverrideHoldsThroughItsListedStatesAndEndsOnAnother()
	{
		Level();
		Mouse( 0, true, 3 );
		AnimationOverride over = new AnimationOverride();
		over.AnimObject = GameObject.Find( "Player/Crab" );
		over.Animation = "surface";
		over.EnterStateToSet = State.JUMPING;
		// OverrideList runs parallel to States, so the JUMPING flag sits at that state's index;
		// the "surface" clip holds while the state is JUMPING.
		over.OverrideList[over.States.IndexOf( State.JUMPING )] = true;
		player.SendMessage( "OnAnimationOverride", over );
		Host.Run( 10 );
		Assert.True( over.Enabled );
		Assert.True( Anim( "Crab" ).IsPlaying( "surface" ) );

		// AIR_DIVING is not flagged, so entering it ends the override.
		Mouse( 1, true );
		Host.Step();
		Assert.Equal( State.AIR_DIVING, runner.State );
		Assert.False( over.Enabled );
	}

	[Fact]
	public void TheWaterLoopPlaysNearTheSurfaceOnlyAndARestoreStopsEverySound()
	{
		Level();
		// At the surface the water loop plays; on the boat the boat loop replaces it, and leaving
		// the boat swaps them back.
		Assert.True( Playing( Key.WATER ) );
		BoatVars.IsPlayerOnBoat = true;
		Host.Step();
		Assert.True( Playing( Key.BOAT_WATER ) );
		Assert.False( Playing( Key.WATER ) );
		BoatVars.IsPlayerOnBoat = false;
		Host.Step();
		Assert.False( Playing( Key.BOAT_WATER ) );
		Assert.True( Playing( Key.WATER ) );
		// A jump leaves the surface, so the water loop stops.
		Mouse( 0, true, 3 );
		Assert.True( Playing( Key.JUMP ) );
		Assert.False( Playing( Key.WATER ) );

		// Restore stops the player's sounds, including the jump still playing.
		SceneStateManager.Restore();
		Assert.False( Playing( Key.JUMP ) );
	}

	[Fact]
	public void OnATouchDeviceTheHudButtonsHintWhatAPressWouldDo()
	{
		Host.Platform = RuntimePlatform.Android;
		Level();
		GameObject jump = GameObject.Find( "HUD/PlayerButtons/JumpButton" );
		GameObject dive = GameObject.Find( "HUD/PlayerButtons/DiveButton" );
		// At rest the buttons hint "jump" and "airDive".
		Assert.Equal( "jump", jump.GetComponent<PlayTweenGUITrigger>().tweenName );
		Assert.Equal( "airDive", dive.GetComponent<PlayTweenGUITrigger>().tweenName );

		// Forced into a dive at y 0.5, just above the water; the dive button then hints "dive" and
		// plays its TweenGUIObject of that name.
		runner.state = State.DIVING;
		player.transform.position = new Vector3( player.transform.position.x, 0.5f, 0 );
		Host.Step();
		// Diving just above the water: no air dive from a dive.
		Assert.Equal( "dive", dive.GetComponent<PlayTweenGUITrigger>().tweenName );
		Assert.True( System.Array.Find( dive.GetComponents<TweenGUIObject>(), t => t.Name == "dive" ).IsPlaying );
	}

	[Fact]
	public void OnADesktopTheHudDropsItsTouchButtons()
	{
		Level();
		Assert.Null( GameObject.Find( "HUD/PlayerButtons/JumpButton" ) );
		Assert.Null( GameObject.Find( "HUD/PlayerButtons/DiveButton" ) );
		Assert.Equal( false, GlobalVars.GetVariable( "useGUIPlayerInput" ) );
	}

	[Fact]
	public void ACheckpointSavesTheSpawnPointAndTheNextSpawnStartsBeforeIt()
	{
		Level();
		// The checkpoint plays its "Take 001" clip on contact, so it needs an Animation holding
		// that clip.
		GameObject checkpoint = Make( "Checkpoint", typeof( BoxCollider ), typeof( Animation ), typeof( CheckpointController ) );
		AnimationClip clip = new AnimationClip();
		clip.length = 1;
		checkpoint.animation.AddClip( clip, "Take 001" );
		checkpoint.transform.position = new Vector3( 500, 2, 0 );
		Host.Step();

		checkpoint.SendMessage( "OnTriggerEnter", player.collider );
		// The saved spawn point is 20 units before the checkpoint in x: (500, 2, 0) becomes (480,
		// 2, 0).
		Assert.Equal( new Vector3( 480, 2, 0 ), GlobalVars.GetVariable( "spawnPointPosition" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "hasCheckpointed" ) );
		Assert.True( checkpoint.animation.IsPlaying( "Take 001" ) );

		// OnSpawn moves the player there and aims the camera at the checkpoint; a press right
		// after spawning is not taken, so the state stays IDLE.
		player.SendMessage( "OnSpawn" );
		Assert.Equal( new Vector3( 480, 2, 0 ), player.transform.position );
		Assert.Equal( checkpoint.transform, GameObject.Find( "MainCamera" ).GetComponent<CameraController>().target );
		Mouse( 0, true );
		Assert.Equal( State.IDLE, runner.State );
	}

	[Fact]
	public void TheShieldSavesFromAnEnemyButADeathFreezesFadesAndRespawnsThePlayer()
	{
		Level();
		ShieldController shield = player.GetComponent<ShieldController>();
		// The shield fades in over three frames, then absorbs the first enemy death: it turns off
		// and time keeps running.
		player.SendMessage( "OnCollectShieldItem" );
		Host.Run( 3 );
		Assert.True( shield.Transparency > 0 );
		player.SendMessage( "OnDeath", "EnemyDeathTrigger" );
		Assert.False( shield.Activated );
		Host.Step();
		Assert.Equal( 1, Time.timeScale );

		// A second death stops time, plays the death clip and sound and aims the camera at
		// DeathCameraKey.
		player.SendMessage( "OnDeath", "EnemyDeathTrigger" );
		Host.Run( 2 );
		Assert.Equal( 0, Time.timeScale );
		Assert.True( Anim( "Crab" ).IsPlaying( "death" ) );
		Assert.True( Playing( Key.DIE ) );
		Assert.Equal( GameObject.Find( "Player/DeathCameraKey" ).transform, GameObject.Find( "MainCamera" ).GetComponent<CameraController>().target );
		// At most 100 frames for time to resume; the player is then at the spawn point (0, 1, 0),
		// and 5 frames later the fade is opaque and x has passed 20.
		for ( int i = 0; i < 100 && Time.timeScale == 0; i++ )
		{
			Host.Step();
		}
		Assert.Equal( 1, Time.timeScale );
		Assert.Equal( new Vector3( 0, 1, 0 ), player.transform.position );
		Host.Run( 5 );
		Assert.Equal( 1, GameObject.Find( "DeathFade" ).guiTexture.color.a, 3 );
		Assert.True( player.transform.position.x > 20 );
	}

	[Fact]
	public void AnEnabledForceVolumePushesWhileInsideAndStopsOnExit()
	{
		Level();
		Make( "Undertow", typeof( ForceVolumeController ) );
		// The checks below count only Current's push, so the never-enabled Undertow adds none.
		GameObject volume = Make( "Current" );
		volume.active = false;
		ForceVolumeController force = volume.AddComponent<ForceVolumeController>();
		force.forceVector = new Vector3( 1, 0, 0 );
		force.isLocalSpace = true;
		// The force (1, 0, 0) is in local space and the volume is turned 90° about y, which maps
		// local +x to world -z; each frame inside lowers velocity.z by 1.
		volume.transform.rotation = Quaternion.Euler( 0, 90, 0 );
		GameObject gate = Make( "Gate", typeof( BoxCollider ), typeof( ForceEnableTrigger ) );
		gate.GetComponent<ForceEnableTrigger>().forcesToEnable = new GameObject[] { volume };
		gate.GetComponent<ForceEnableTrigger>().triggerObjects = new GameObject[] { player };
		Host.Step();
		// The gate lists the player as a trigger object and, on its entry, enables Current.
		gate.SendMessage( "OnTriggerEnter", player.collider );
		Host.Step();

		// Two entries show the push works again after an exit.
		for ( int entry = 0; entry < 2; entry++ )
		{
			float vz = runner.velocity.z;
			volume.SendMessage( "OnTriggerEnter", player.collider );
			Assert.Equal( vz - 1, runner.velocity.z, 4 );
			Host.Run( 3 );
			Assert.Equal( vz - 4, runner.velocity.z, 4 );
			volume.SendMessage( "OnTriggerExit", player.collider );
			// After leaving, 30 frames bring velocity.z to 0 and z back to lane 0.
			Host.Run( 30 );
			Assert.Equal( 0, runner.velocity.z );
			Assert.Equal( 0, player.transform.position.z, 2 );
		}
	}

	[Fact]
	public void APathEntranceTweensThePlayerAlongThePathAndLaunchesItTowardTheExit()
	{
		Level();
		float x = player.transform.position.x;
		GameObject path = Make( "Path", typeof( iTweenPath ) );
		path.GetComponent<iTweenPath>().nodes = new List<Vector3> { new Vector3( x + 50, 5, 0 ), new Vector3( x + 100, 20, 0 ), new Vector3( x + 150, 10, 0 ) };
		GameObject exit = Make( "Exit" );
		// The exit marker sets the launch direction from the last node.
		exit.transform.position = new Vector3( x + 160, 15, 0 );
		PathEntranceController entrance = Make( "Entrance", typeof( BoxCollider ), typeof( PathEntranceController ) ).GetComponent<PathEntranceController>();
		entrance.triggerObject = player;
		entrance.pathConstraint = path.GetComponent<iTweenPath>();
		entrance.exitVelocityTrans = exit.transform;
		entrance.timeOnPath = 0.5f;
		Host.Step();

		// A death half-way: the respawn stays at the spawn point, off the path.
		entrance.SendMessage( "OnTriggerEnter", player.collider );
		Host.Run( 5 );
		player.SendMessage( "OnDeath", "ObstacleDeathTrigger" );
		// The condition reads (i < 100 && Time.timeScale == 0) || i < 2: at least two frames, then
		// on until time resumes.
		for ( int i = 0; i < 100 && Time.timeScale == 0 || i < 2; i++ )
		{
			Host.Step();
		}
		// After a death on the path the respawn is at (0, 1, 0); 5 frames later the runner is low
		// and at normal speed, no longer on the path.
		Assert.Equal( new Vector3( 0, 1, 0 ), player.transform.position );
		Host.Run( 5 );
		Assert.True( player.transform.position.y < 2 );
		Assert.Equal( runner.speed, runner.velocity.x, 3 );

		entrance.SendMessage( "OnTriggerEnter", player.collider );
		// Steps until within 11.2 of the exit; the last node lies sqrt(10² + 5²) ≈ 11.18 away, so
		// the loop stops there.
		for ( int i = 0; i < 100 && Vector3.Distance( player.transform.position, exit.transform.position ) > 11.2f; i++ )
		{
			Host.Step();
		}
		Assert.Equal( new Vector3( x + 150, 10, 0 ), player.transform.position );
		// The launch velocity is exit minus last node: (x + 160, 15) - (x + 150, 10) = (10, 5); 60
		// frames later speed is restored.
		Assert.Equal( new Vector2( 10, 5 ), new Vector2( runner.velocity.x, runner.velocity.y ) );
		Host.Run( 60 );
		Assert.Equal( runner.speed, runner.velocity.x, 3 );
	}

	[Fact]
	public void EnteringTheWaterSlowsTheFallAndSplashesAtTheSurface()
	{
		Level();
		GameObject water = GameObject.Find( "Water" );
		runner.velocity.y = -9;
		// Entering the water cuts a fall of -9 to -3.
		player.SendMessage( "OnTriggerEnter", water.collider );
		Assert.Equal( -3, runner.velocity.y );
		Host.Step();
		Assert.True( Playing( Key.SPLASH_DOWN ) );
		Assert.Equal( 1, player.GetComponent<PlayerSoundsController>().GetSoundSource( Key.SPLASH_DOWN ).volume );
		Vector3 splash = GameObject.Find( "Splash" ).transform.position;
		// The splash is placed at the player's x on the surface, y 0.
		Assert.Equal( new Vector2( player.transform.position.x, 0 ), new Vector2( splash.x, splash.y ) );

		player.SendMessage( "OnTriggerExit", water.collider );
		Host.Step();
		Assert.True( Playing( Key.SPLASH_UP ) );
	}

	[Fact]
	public void TheTrailFollowsTheHighestMultiplierReachedAndASpawnHidesItForAFrame()
	{
		Level();
		GameObject trails = Child( player, "Trails", typeof( MultiTrailController ) );
		MultiTrailController multi = trails.GetComponent<MultiTrailController>();
		// The lists are reset, then filled in step, so each index describes one trail.
		multi.ResetLists();
		for ( int i = 0; i < 2; i++ )
		{
			multi.trails.Add( Child( trails, "Trail" + i, typeof( TrailRenderer ) ).GetComponent<TrailRenderer>() );
			multi.particles.Add( new MultiTrailController.ParticleList() );
			multi.sounds.Add( new MultiTrailController.SoundList() );
			// Thresholds 1 and 3: trail 0 from multiplier 1, trail 1 from 3.
			multi.multiplierMins.Add( 1 + 2 * i );
		}
		// "Player/Trail" is a separate renderer whose time and startWidth follow the multiplier: 1
		// at the start, 3 after two pearls.
		TrailRenderer trail = GameObject.Find( "Player/Trail" ).GetComponent<TrailRenderer>();
		Host.Step();
		Assert.True( multi.trails[0].enabled );
		Assert.False( multi.trails[1].enabled );
		Assert.Equal( 1, trail.time );

		player.AddComponent<PlayerCollector>();
		// Two pearls take the multiplier from 1 to 3, the second trail's minimum.
		player.SendMessage( "OnPlayerCollectItem", "pearl" );
		player.SendMessage( "OnPlayerCollectItem", "pearl" );
		Host.Step();
		Assert.False( multi.trails[0].enabled );
		Assert.True( multi.trails[1].enabled );
		Assert.Equal( 3, trail.time );
		Assert.Equal( 3, trail.startWidth );

		// The respawn's restore drops the multiplier to 1 in the frame that hides the trail.
		player.SendMessage( "OnDeath", "ObstacleDeathTrigger" );
		// The same wait as for the path death: at least two frames, then on until time resumes.
		for ( int i = 0; i < 100 && Time.timeScale == 0 || i < 2; i++ )
		{
			Host.Step();
		}
		Assert.Equal( 1, GlobalVars.GetVariable( "multiplier" ) );
		// time 0 hides the trail for the respawn frame; three frames later time and width are back
		// at 1.
		Assert.Equal( 0, trail.time );
		Host.Run( 3 );
		Assert.Equal( 1, trail.time );
		Assert.Equal( 1, trail.startWidth );
	}
}
