/*
 * Drives the boat scripts through boarding, path following and the sail by building a boat beside
 * the level's player, sending trigger messages by hand and stepping the host a set number of
 * frames. Level must run first in each test, since Board, Playing and the asserts use the player,
 * runner, boat and boatTrigger fields it fills; Path adds a flat path volume on top. Results are
 * read from BoatVars' static flags, the player's controller and CharacterController, the boat's
 * override option and the Crab's and sail's animations and sounds.
 */
using UnityEngine;
using Xunit;
using State = SideScrollPlayerController.PlayerState;
using Key = PlayerSound.PlayerSoundKeys;

public class BoatTests : GameTest
{
	GameObject player;
	SideScrollPlayerController runner;
	GameObject boat;
	GameObject boatTrigger;

	// The level's player, and the boat beside it as the scene holds it: BoatVars and the boat's
	// scripts on the boat, its BoatTrigger on a child; run until the spawn has handed input back.
	void Level()
	{
		StartGame();
		player = Scenes.Player();
		runner = player.GetComponent<SideScrollPlayerController>();

		boat = new GameObject( "Boat" );
		// Kept inactive while it is assembled, so none of the boat scripts wakes before its
		// references are filled in; it is switched on once the trigger is wired.
		boat.active = false;
		boat.AddComponent<CharacterController>();
		boat.AddComponent<BoatVars>().player = player;
		boat.AddComponent<BoatSpeedController>().boatSpeed = 0.8f;
		boat.AddComponent<BoatPlayerColliderController>().colliderRadius = 3f;
		PointConstraint follow = boat.AddComponent<PointConstraint>();
		follow.target = player;
		follow.affectedAxis = new bool[] { true, false, false };
		BoatController controller = boat.AddComponent<BoatController>();
		controller.constraint = follow;
		controller.boatRotation = Child( boat, "BoatRotation" ).transform;
		// A 20 degree roll about z; the path test expects the Crab to take exactly this rotation.
		controller.boatRotation.rotation = Quaternion.Euler( 0, 0, 20 );
		BoatAnimationController sail = boat.AddComponent<BoatAnimationController>();
		sail.boatAnim = Child( boat, "BoatAnim", typeof( Animation ) );
		// Both clip names get a one-second clip because the sail tests check which of the two is
		// playing.
		foreach ( string clip in new string[] { "boatIdle_repeat", "boatDive_repeat" } )
		{
			AnimationClip animationClip = new AnimationClip();
			animationClip.length = 1f;
			sail.boatAnim.animation.AddClip( animationClip, clip );
		}
		boatTrigger = Child( boat, "BoatTrigger", typeof( BoxCollider ), typeof( BoatTrigger ) );
		boatTrigger.GetComponent<BoatTrigger>().reciever = boat;
		boatTrigger.GetComponent<BoatTrigger>().crab = GameObject.Find( "Player/Crab" );
		boat.active = true;
		Host.Run( 4 );
	}

	// A boat path through the level at height y and depth z, with its trigger volume.
	AttachBoatToPath Path( float y, float z )
	{
		GameObject path = new GameObject( "BoatPath" );
		path.active = false;
		path.AddComponent<BoxCollider>().isTrigger = true;
		// Flat at the given y and z, and long enough on x (from -1000 to 100000) that the player
		// stays inside it however far it runs.
		path.AddComponent<iTweenPath>().nodes.AddRange( new Vector3[] { new Vector3( -1000, y, z ), new Vector3( 0, y, z ), new Vector3( 100000, y, z ) } );
		AttachBoatToPath attach = path.AddComponent<AttachBoatToPath>();
		path.active = true;
		return attach;
	}

	void Board( bool on )
	{
		// The trigger receives the player's own collider, as a contact would deliver it; nothing
		// detects collisions, so boarding happens only through this message.
		boatTrigger.SendMessage( on ? "OnTriggerEnter" : "OnTriggerExit", player.collider );
	}

	bool Playing( Key key )
	{
		return player.GetComponent<PlayerSoundsController>().GetSoundSource( key ).isPlaying;
	}

	// ---- 32. Boarding and leaving ----

	[Fact]
	public void BoardingTheBoatGivesThePlayerTheBoatsSpeedAndColliderAndLeavingGivesThemBack()
	{
		Level();
		CharacterController body = player.GetComponent<CharacterController>();
		// Taken before boarding so leaving is checked against the player's own speed and radius,
		// not fixed numbers.
		float speed = runner.Speed;
		float radius = body.radius;

		Board( true );
		Assert.True( BoatVars.IsPlayerOnBoat );
		Assert.Equal( 0.8f, runner.Speed );
		Assert.Equal( 3f, body.radius );
		Assert.True( GameObject.Find( "Player/Crab" ).animation.IsPlaying( "boatIdle_repeat" ) );

		Board( false );
		Assert.False( BoatVars.IsPlayerOnBoat );
		Assert.Equal( speed, runner.Speed );
		Assert.Equal( radius, body.radius );
		Assert.True( GameObject.Find( "Player/Crab" ).animation.IsPlaying( "fall_repeat" ) );
		Assert.False( runner.IsRotationOverride );
	}

	[Fact]
	public void OnlyThePlayerBoardsTheBoat()
	{
		Level();
		GameObject crate = Make( "Crate", typeof( BoxCollider ) );
		float speed = runner.Speed;

		boatTrigger.SendMessage( "OnTriggerEnter", crate.collider );

		Assert.False( BoatVars.IsPlayerOnBoat );
		Assert.Equal( speed, runner.Speed );
	}

	// ---- 33. Following the boat along its path ----

	[Fact]
	public void ThePlayerOnTheBoatFollowsItsDepthAndTiltOnThePath()
	{
		Level();
		Path( 0f, 3f );
		Board( true );
		Host.Run( 3 );

		Assert.True( BoatVars.IsBoatOnPath );
		Assert.Equal( 3f, boat.transform.position.z );
		Assert.Equal( BoatController.OverrideOption.Z_ONLY, boat.GetComponent<BoatController>().overrideOption );
		Assert.True( BoatVars.IsPlayerFollowingBoat );
		Assert.Equal( 3f, player.transform.position.z, 3 );
		Assert.Equal( Quaternion.Euler( 0, 0, 20 ), GameObject.Find( "Player/Crab" ).transform.rotation );

		// A scene change destroys the boat, and the next scene starts with nobody following one.
		Object.Destroy( boat );
		Host.Step();
		Assert.False( BoatVars.IsPlayerFollowingBoat );
	}

	[Fact]
	public void APathMoreThanTheFlyingBufferAboveThePlayerLiftsThePlayerWithTheBoat()
	{
		Level();
		Path( 30f, 3f );
		Board( true );
		Host.Run( 3 );

		// After three frames the player only needs to be lifted somewhere between 20 and the
		// path's 30.
		Assert.InRange( player.transform.position.y, 20f, 30f );
		Assert.Equal( 3f, player.transform.position.z, 3 );
	}

	[Theory]
	[InlineData( false, BoatController.OverrideOption.Z_ONLY )]
	[InlineData( true, BoatController.OverrideOption.NONE )]
	public void OffTheBoatInThePathsTriggerThePathDecidesWhetherThePlayerMayLeaveIt( bool canLeave, BoatController.OverrideOption expected )
	{
		Level();
		AttachBoatToPath path = Path( 0f, 3f );
		path.canPlayerLeavePath = canLeave;
		// The player enters the path's trigger while the boat leaves it, so only the player is
		// inside, without having boarded.
		path.SendMessage( "OnTriggerEnter", player.collider );
		path.SendMessage( "OnTriggerExit", boat.collider );
		Host.Run( 2 );

		Assert.False( BoatVars.IsBoatInTrigger );
		Assert.True( BoatVars.IsPlayerInTrigger );
		Assert.Equal( expected, boat.GetComponent<BoatController>().overrideOption );
		// The movement override is expected on exactly when the boat overrides something: on for
		// Z_ONLY, off for NONE.
		Assert.Equal( expected != BoatController.OverrideOption.NONE, runner.IsMovementOverride );
	}

	[Fact]
	public void OffThePathTheBoatLetsThePlayerGo()
	{
		Level();
		Board( true );
		Host.Run( 2 );

		Assert.False( BoatVars.IsBoatOnPath );
		Assert.Equal( BoatController.OverrideOption.NONE, boat.GetComponent<BoatController>().overrideOption );
		Assert.False( runner.IsMovementOverride );
		Assert.False( BoatVars.IsPlayerFollowingBoat );
	}

	// ---- 34. The sail ----

	[Fact]
	public void TheSailClosesWhenThePlayerDivesAndOpensWhenTheyComeBackUpOnTheBoat()
	{
		Level();
		Animation sail = GameObject.Find( "Boat/BoatAnim" ).animation;
		Assert.True( sail.IsPlaying( "boatIdle_repeat" ) );
		Assert.True( Playing( Key.BOAT_SAIL_UP ) );
		Board( true );

		// Held over four frames, which the asserts below expect to bring the player on the boat
		// into DIVING.
		Host.SetMouseButton( 1, true );
		Host.Run( 4 );
		Assert.Equal( State.DIVING, runner.State );
		Assert.True( sail.IsPlaying( "boatDive_repeat" ) );
		Assert.True( Playing( Key.BOAT_SAIL_DOWN ) );

		// Let go and jump: the player speed-floats up, still closed, and comes up idle.
		Host.SetMouseButton( 1, false );
		Host.Step();
		Host.SetMouseButton( 0, true );
		Host.Step();
		Assert.Equal( State.SPEED_FLOATING, runner.State );
		Assert.True( sail.IsPlaying( "boatDive_repeat" ) );
		// Steps until the player is back above y 0, bounded at 50 frames so a player who never
		// surfaces fails the asserts instead of looping forever; one more step then lets the state
		// settle to IDLE.
		for ( int i = 0; i < 50 && player.transform.position.y <= 0; i++ )
		{
			Host.Step();
		}
		Host.Step();
		Assert.Equal( State.IDLE, runner.State );
		Assert.True( sail.IsPlaying( "boatIdle_repeat" ) );
	}

	[Fact]
	public void AnOpenCloseVolumeHoldsTheSailUntilTheBoatLeavesIt()
	{
		Level();
		Animation sail = GameObject.Find( "Boat/BoatAnim" ).animation;
		GameObject volume = Make( "SailVolume", typeof( BoatOpenCloseTrigger ) );
		Board( true );

		// The volume's collider goes to the boat itself, as if the boat had entered the volume;
		// the sail changes at once, without a step.
		boat.SendMessage( "OnTriggerEnter", volume.collider );
		Assert.True( sail.IsPlaying( "boatDive_repeat" ) );
		Assert.True( Playing( Key.BOAT_SAIL_DOWN ) );

		boat.SendMessage( "OnTriggerExit", volume.collider );
		Assert.True( sail.IsPlaying( "boatIdle_repeat" ) );
		Assert.True( Playing( Key.BOAT_SAIL_UP ) );
	}
}
