/*
 * Checks the camera, water, fog, trigger, constraint, animation and data-utility components one
 * behaviour at a time. Each test builds the few GameObjects it needs with Make, sets public
 * fields, steps Host frames and asserts on transforms, render settings or parsed results.
 * Collision and render messages are sent directly with SendMessage rather than produced by physics
 * or rendering. The helpers at the end add tween events, make gravity-free debris bodies, write
 * temporary Resources text files and compare vectors with a tolerance. The nested TimerListener
 * records the timer messages a trigger sends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Camera, water and environment, world helpers and data utilities (jobs 49-61).
/// </summary>
public class WorldTests : GameTest
{
	[Fact]
	public void DivingTheCameraPlaysUnderwaterAudioAndSwapsBloomAndCulling()
	{
		GameObject water = Make( "Water" );
		GameObject cam = Make( "Main Camera", typeof( Camera ), typeof( AudioSource ), typeof( CameraUnderwaterListener ),
			typeof( CameraAudioController ), typeof( CameraBloomController ), typeof( CameraCullLayers ) );
		cam.GetComponent<CameraUnderwaterListener>().water = water;
		cam.GetComponent<CameraAudioController>().underwaterAudio = cam.audio;
		CameraBloomController bloom = cam.GetComponent<CameraBloomController>();
		bloom.bloom = cam.GetComponent<BloomAndLensFlares>();
		bloom.overIntensity = 0.5f;
		bloom.overThreshold = 0.8f;
		bloom.underIntensity = 1.5f;
		bloom.underThreshhold = 0.2f;
		// Under water the culling mask becomes exactly this mask; back above water it returns to
		// -1, which keeps every layer.
		cam.GetComponent<CameraCullLayers>().underwaterLayerMask = 1 << 8;
		// The water sits at the origin, so y 5 is above it and y -2 below.
		cam.transform.position = new Vector3( 0, 5, 0 );
		Host.Step();
		// Above water the underwater audio is stopped and the over-water bloom intensity applies.
		Assert.False( cam.audio.isPlaying );
		Assert.Equal( 0.5f, bloom.bloom.bloomIntensity );

		cam.transform.position = new Vector3( 0, -2, 0 );
		Host.Step();
		Assert.True( cam.audio.isPlaying );
		Assert.Equal( 1.5f, bloom.bloom.bloomIntensity );
		Assert.Equal( 0.2f, bloom.bloom.bloomThreshhold );
		Assert.Equal( 1 << 8, cam.camera.cullingMask );

		cam.transform.position = new Vector3( 0, 5, 0 );
		Host.Step();
		Assert.False( cam.audio.isPlaying );
		// Back above water, the over-water threshold returns and the audio stops again.
		Assert.Equal( 0.8f, bloom.bloom.bloomThreshhold );
		Assert.Equal( -1, cam.camera.cullingMask );
	}

	[Fact]
	public void UnderwaterCullingDropsTheWaterAndTheOtherSidesLayer()
	{
		GameObject water = Make( "Water" );
		GameObject cam = Make( "Main Camera", typeof( Camera ), typeof( CameraUnderwaterListener ), typeof( CameraCullLayerController ) );
		cam.GetComponent<CameraUnderwaterListener>().water = water;
		cam.transform.position = new Vector3( 0, -1, 0 );
		Host.Step();
		// The mask is sampled once below the water and once above it.
		int under = cam.camera.cullingMask;

		cam.transform.position = new Vector3( 0, 1, 0 );
		Host.Step();
		int over = cam.camera.cullingMask;

		// Below the water, layer 17 and OnlyUnderwater are removed from the mask. Above it, layer
		// 17 and OnlyOverwater are removed.
		Assert.Equal( ~( 1 << 17 | 1 << LayerMask.NameToLayer( "OnlyUnderwater" ) ), under );
		Assert.Equal( ~( 1 << 17 | 1 << LayerMask.NameToLayer( "OnlyOverwater" ) ), over );
	}

	[Fact]
	public void FogAndFarClipFollowTheMainCameraAcrossTheWater()
	{
		GameObject cam = Make( "Main Camera", typeof( Camera ), typeof( FogLayer ) );
		Make( "UI Camera", typeof( Camera ), typeof( FogLayer ) );
		Camera refraction = Make( "Refraction Camera", typeof( Camera ) ).GetComponent<Camera>();
		refraction.enabled = false;
		FogController fog = Make( "Fog", typeof( FogController ) ).GetComponent<FogController>();
		fog.mainCameraObject = cam;
		fog.refractionCamera = refraction;
		fog.waterPlanes = new GameObject[] { Make( "Water" ) };
		fog.isFogBelowWater = true;
		fog.underwaterFogColor = Color.blue;
		fog.mainUnderwaterFarClip = 100f;
		// Above the water plane, fog is on with an end distance of 2000 and the main camera's far
		// clip is 300.
		cam.transform.position = new Vector3( 0, 10, 0 );
		Host.Step();
		Assert.True( RenderSettings.fog );
		Assert.Equal( 2000f, RenderSettings.fogEndDistance );
		Assert.Equal( 300f, cam.camera.far );

		// Below the plane, the fog end distance is 300, the fog takes the configured colour and
		// the far clip drops to 100.
		cam.transform.position = new Vector3( 0, -5, 0 );
		Host.Step();
		Assert.Equal( 300f, RenderSettings.fogEndDistance );
		Assert.Equal( Color.blue, RenderSettings.fogColor );
		Assert.Equal( 100f, cam.camera.far );

		// No fog wanted below: off, but a camera with an enabled FogLayer renders with fog and puts it back.
		fog.isFogBelowWater = false;
		Host.Step();
		Assert.False( RenderSettings.fog );
		// Sent by hand here; in the engine these callbacks run around each render of the camera.
		cam.SendMessage( "OnPreRender" );
		Assert.True( RenderSettings.fog );
		cam.SendMessage( "OnPostRender" );
		Assert.False( RenderSettings.fog );
	}

	[Fact]
	public void InsideTheSmartWaterVolumeTheUnderwaterFogHoldsUntilExit()
	{
		RenderSettings.fogColor = Color.gray;
		RenderSettings.fogDensity = 0.01f;
		RenderSettings.fogEndDistance = 500f;
		// The fog values set above are the ones that must come back on exit.
		GameObject cam = Make( "Camera", typeof( CameraUnderwater ) );
		GameObject sea = Make( "Ocean", typeof( BoxCollider ) );
		sea.tag = "SmartWater";
		// Same name, but without the SmartWater tag and not listed in collide.
		GameObject untagged = Make( "Ocean", typeof( BoxCollider ) );
		cam.GetComponent<CameraUnderwater>().collide = new GameObject[] { sea };
		Host.Step();

		// Staying inside the untagged collider changes nothing.
		cam.SendMessage( "OnTriggerStay", untagged.collider );
		Assert.Equal( 500f, RenderSettings.fogEndDistance );

		cam.SendMessage( "OnTriggerEnter", sea.collider );
		cam.SendMessage( "OnTriggerStay", sea.collider );
		// Inside the tagged volume, the end distance is 250, the density 1 and the colour a fixed
		// value.
		Assert.Equal( 250f, RenderSettings.fogEndDistance );
		Assert.Equal( 1f, RenderSettings.fogDensity );
		Assert.Equal( new Color( 0.2240f, 0.6900f, 0.8860f, 1f ), RenderSettings.fogColor );

		// Leaving restores exactly the values held before entering.
		cam.SendMessage( "OnTriggerExit", sea.collider );
		Assert.Equal( 500f, RenderSettings.fogEndDistance );
		Assert.Equal( 0.01f, RenderSettings.fogDensity );
		Assert.Equal( Color.gray, RenderSettings.fogColor );
	}

	[Fact]
	public void HoldingTheMouseFliesTheOceanCameraUpToMaxSpeedAndRightClickPushesIt()
	{
		GameObject cam = Make( "Ocean Camera", typeof( Camera ), typeof( Rigidbody ), typeof( MouseLookPlusOcean ) );
		cam.rigidbody.useGravity = false;
		MouseLookPlusOcean look = cam.GetComponent<MouseLookPlusOcean>();
		look.cameraReference = cam.camera;
		Host.Step();
		Assert.True( cam.rigidbody.freezeRotation );

		// Holding the left button with Vertical at 1 accelerates the camera forward.
		Host.SetMouseButton( 0, true );
		Host.SetAxis( "Vertical", 1f );
		Host.Run( 30 );
		// SpeedY has reached its cap of 10 within the 30 frames.
		Assert.Equal( 10f, look.SpeedY );
		// 0.5 more each frame to the cap of 10: 95 in the first 20 frames, then 10 a frame.
		Assert.InRange( cam.transform.position.z, 190f, 195.1f );

		Host.SetAxis( "Vertical", 0f );
		// A single frame of Mouse X at 1 turns both rotationX and the yaw by a few degrees.
		Host.SetAxis( "Mouse X", 1f );
		Host.Step();
		Assert.InRange( look.rotationX, 2f, 6f );
		Assert.InRange( cam.transform.eulerAngles.y, 2f, 6f );

		Host.SetMouseButton( 0, false );
		// Releasing the left button and pressing the right one resets SpeedY to 0 and leaves a
		// forward velocity above 100 on the rigidbody.
		Host.SetMouseButton( 1, true );
		Host.Step();
		Assert.Equal( 0f, look.SpeedY );
		Assert.True( cam.rigidbody.velocity.z > 100f );
	}

	[Fact]
	public void SkyAndWaterMaterialsAnimateEachFrame()
	{
		GameObject aurora = Make( "Aurora", typeof( MeshRenderer ) );
		// Two materials on one renderer, so the two layers can scroll at different rates.
		Material[] layers = new Material[] { new Material(), new Material() };
		aurora.renderer.materials = layers;
		aurora.AddComponent<Aurora>();
		GameObject fast = Make( "FastAurora", typeof( MeshRenderer ) );
		fast.renderer.materials = new Material[] { new Material() };
		fast.AddComponent<Aurora>().masterSpeed = 2f;
		RotateShere sphere = Make( "Sky", typeof( RotateShere ) ).GetComponent<RotateShere>();
		sphere.speedx = 0f;
		sphere.speedz = 0f;
		sphere.speedy = 90f;
		GameObject cube = Make( "Cubemap", typeof( MeshRenderer ) );
		cube.renderer.sharedMaterial = new Material();
		cube.AddComponent<RotateCubemap>().rotate = new Vector3( 0, 90, 0 );
		Projector caustics = Make( "Caustics", typeof( Projector ), typeof( ProjectorRotateCaustics ) ).GetComponent<Projector>();
		Projector fullscreen = Make( "Fullscreen", typeof( Projector ), typeof( ProjectorRotateFullscreen ) ).GetComponent<Projector>();
		caustics.material = new Material();
		fullscreen.material = new Material();
		Texture causticsTexture = new Texture2D( 4, 4 );
		SmartWaterBrain.causticsTexture = causticsTexture;
		Host.Step();
		float offset0 = layers[0].mainTextureOffset.x;
		float offset1 = layers[1].mainTextureOffset.x;

		// The offsets were read after the first frame, so they change over these 49 frames. At
		// 0.02 s a frame, the frame time that makes the fps counter read 50, that is 0.98 s. The
		// first layer moves 0.8/100 per second of that and the second 2/100.
		Host.Run( 49 );
		Assert.Equal( 0.1f, layers[0].GetColor( "_TintColor" ).a );
		Assert.Equal( offset0 + 0.8f * 0.98f / 100f, layers[0].mainTextureOffset.x, 0.0001f );
		Assert.Equal( offset1 + 2f * 0.98f / 100f, layers[1].mainTextureOffset.x, 0.0001f );
		// The aurora with masterSpeed 2 turns about twice as far as the default one.
		Assert.InRange( aurora.transform.eulerAngles.y, 0.25f, 0.5f );
		Assert.InRange( fast.transform.eulerAngles.y, 0.5f, 1f );
		// 90 degrees a second about y over the 50 frames run, one second, gives 90 degrees.
		Assert.Equal( 90f, sphere.transform.eulerAngles.y, 1 );
		// A 90-degree turn about y maps forward onto right.
		Near( Vector3.right, cube.renderer.sharedMaterial.GetMatrix( "_CubeMapMatrix" ).MultiplyPoint( Vector3.forward ) );
		Assert.Same( causticsTexture, caustics.material.GetTexture( "_MainTex" ) );
		Assert.Same( causticsTexture, fullscreen.material.GetTexture( "_MainTex" ) );
		// causticsTexture is static, so it is cleared to keep later tests from seeing this
		// texture.
		SmartWaterBrain.causticsTexture = null;
	}

	[Fact]
	public void FrustumMarkersMoveToTheScreenCornersAtZMaxWhenTheTimerTicks()
	{
		GameObject cam = Make( "Main Camera", typeof( Camera ) );
		cam.transform.position = new Vector3( 0, 0, -50 );
		CameraFrustrumCollider frustum = Make( "Frustum", typeof( CameraFrustrumCollider ) ).GetComponent<CameraFrustrumCollider>();
		frustum.camera = cam.camera;
		frustum.left = Make( "Left" );
		frustum.right = Make( "Right" );
		frustum.zMax = 100f;
		// Nothing has moved in the first 25 frames; the markers move only once the timer fires.
		Host.Run( 25 );
		Assert.Equal( Vector3.zero, frustum.right.transform.position );

		Host.Run( 30 );
		Vector3 right = frustum.right.transform.position;
		Vector3 left = frustum.left.transform.position;
		// With zMax 100 in front of a camera 50 back, the right marker lands near z 100 at the
		// upper right and the left marker at the lower left. The component itself sits at the
		// camera.
		Assert.InRange( right.z, 100f, 110f );
		Assert.True( right.x > 100f && right.y > 0f );
		Assert.True( left.x < -100f && left.y < 0f );
		Assert.Equal( cam.transform.position, frustum.transform.position );
	}

	[Fact]
	public void OnlyThePlayerTouchingARendererTriggerHidesItsObjectsAndOneShotWaitsForReset()
	{
		GameObject player = Make( "Player", typeof( BoxCollider ) );
		GameObject rock = Make( "Rock", typeof( BoxCollider ) );
		GameObject sign = Make( "Sign", typeof( MeshRenderer ) );
		GameObject glow = Child( sign, "Glow", typeof( MeshRenderer ) );
		ToggleRendererTrigger trigger = Make( "Trigger", typeof( BoxCollider ), typeof( ToggleRendererTrigger ) ).GetComponent<ToggleRendererTrigger>();
		trigger.objectsToAffect = new GameObject[] { sign };
		trigger.oneShot = true;
		Host.Step();

		// The rock's collider leaves the sign shown; the player's hides the sign and its child.
		trigger.SendMessage( "OnTriggerEnter", rock.collider );
		Assert.True( sign.renderer.enabled );
		trigger.SendMessage( "OnTriggerEnter", player.collider );
		Assert.False( sign.renderer.enabled );
		Assert.False( glow.renderer.enabled );

		// With oneShot set, showing the sign again and re-entering has no effect until
		// SceneStateManager.Restore resets the trigger.
		sign.renderer.enabled = true;
		trigger.SendMessage( "OnTriggerEnter", player.collider );
		Assert.True( sign.renderer.enabled );

		SceneStateManager.Restore();
		trigger.SendMessage( "OnTriggerEnter", player.collider );
		Assert.False( sign.renderer.enabled );
	}

	[Fact]
	public void ATweenTriggerPlaysTheNamedTweenThenTheDelayedOne()
	{
		GameObject player = Make( "Player", typeof( BoxCollider ) );
		GameObject door = Make( "Door" );
		AddTween( door, "open", new Vector3( 0, 2, 0 ) );
		AddTween( door, "close", new Vector3( 0, -2, 0 ) );
		iTweenEventTrigger trigger = Make( "Trigger", typeof( iTweenEventTrigger ) ).GetComponent<iTweenEventTrigger>();
		trigger.objectsToAffect = new GameObject[] { door };
		// "open" plays on entry and "close" is the delayed tween.
		trigger.tweenNameArray = new string[] { "open" };
		trigger.delayTweenNameArray = new string[] { "close" };
		Host.Step();

		trigger.SendMessage( "OnTriggerEnter", player.collider );
		// After 30 frames (0.6 s) the 0.5 s open tween has lifted the door by 2. After 60 more
		// frames the close tween has brought it back to 0.
		Host.Run( 30 );
		Assert.Equal( 2f, door.transform.position.y, 3 );
		Host.Run( 60 );
		Assert.Equal( 0f, door.transform.position.y, 3 );
	}

	[Fact]
	public void AnExitTimersTriggerSendsItsTimerStateNowAndTheDelayedStateLater()
	{
		GameObject player = Make( "Player", typeof( BoxCollider ) );
		GameObject listener = Make( "Listener", typeof( TimerListener ) );
		ToggleTimersTrigger trigger = Make( "Trigger", typeof( BoxCollider ), typeof( ToggleTimersTrigger ) ).GetComponent<ToggleTimersTrigger>();
		trigger.objectsToAffect = new GameObject[] { listener };
		// With onEnter false the trigger acts on exit, so entering does nothing.
		trigger.onEnter = false;
		trigger.timersEnabled = false;
		trigger.stopTimers = true;
		trigger.delay = 0.5f;
		List<string> heard = listener.GetComponent<TimerListener>().heard;
		Host.Step();

		trigger.SendMessage( "OnTriggerEnter", player.collider );
		Host.Run( 30 );
		Assert.Empty( heard );

		trigger.SendMessage( "OnTriggerExit", player.collider );
		// On exit the listener hears the timersEnabled value and the stop at once. Within the next
		// 30 frames, after the 0.5 s delay, it hears the opposite enabled value.
		Assert.Equal( new string[] { "enabled False", "stopped" }, heard );
		Host.Run( 30 );
		Assert.Equal( new string[] { "enabled False", "stopped", "enabled True" }, heard );
	}

	[Fact]
	public void AHomingObjectTurnsToThePlayerForItsTimeInSecondsThenTurnsBack()
	{
		GameObject player = Make( "Player", typeof( BoxCollider ) );
		player.transform.position = new Vector3( 10, 0, 0 );
		GameObject fish = Make( "Fish" );
		HomingController homing = Make( "HomingZone", typeof( BoxCollider ), typeof( HomingController ) ).GetComponent<HomingController>();
		homing.homingObject = fish;
		homing.triggerObject = player;
		homing.homingMaxTimeLength = 1f;
		homing.rotationSpeed = 50f;
		homing.resetRotation = true;
		homing.resetRotationTimeLength = 0.5f;
		Host.Step();

		// One frame after entry the fish faces the player along +x. After 100 frames, past the 1 s
		// homing time and the 0.5 s reset, it faces forward again.
		homing.SendMessage( "OnTriggerEnter", player.collider );
		Host.Step();
		Near( Vector3.right, fish.transform.forward );

		Host.Run( 100 );
		Near( Vector3.forward, fish.transform.forward );

		// A zone without its homing object only warns.
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut( log );
		try
		{
			HomingController empty = Make( "EmptyZone", typeof( BoxCollider ), typeof( HomingController ) ).GetComponent<HomingController>();
			empty.triggerObject = player;
			Host.Step();
			empty.SendMessage( "OnTriggerEnter", player.collider );
			Host.Run( 2 );
			// Restore also runs while output is captured, and nothing written may contain
			// "Error:".
			SceneStateManager.Restore();
		}
		finally
		{
			Console.SetOut( console );
		}
		Assert.Contains( "Homing Object on HomingController is not defined!", log.ToString() );
		Assert.DoesNotContain( "Error:", log.ToString() );
	}

	[Fact]
	public void ThePlayerDropsTheKinematicBody()
	{
		GameObject player = Make( "Player", typeof( BoxCollider ) );
		GameObject rock = Make( "Rock", typeof( Rigidbody ) );
		RigidBodyTrigger drop = Make( "DropZone", typeof( BoxCollider ), typeof( RigidBodyTrigger ) ).GetComponent<RigidBodyTrigger>();
		drop.triggerObject = player;
		drop.rigidBodyToEnable = rock.rigidbody;
		// Before the player enters, the rock stays at the origin. After entry, 10 frames under
		// gravity take it below zero.
		Host.Run( 10 );
		Assert.Equal( Vector3.zero, rock.transform.position );

		drop.SendMessage( "OnTriggerEnter", player.collider );
		Host.Run( 10 );
		Assert.True( rock.transform.position.y < 0f );
	}

	[Fact]
	public void DebrisRisesBelowTheSurfaceAndFallsAboveItVortexDebrisToo()
	{
		// The Debris helper turns gravity off, so vertical velocity comes only from the
		// controllers.
		GameObject crate = Debris( typeof( FloatingDebrisController ), -5f );
		GameObject barrel = Debris( typeof( FloatingDebrisController ), 5f );
		GameObject plank = Debris( typeof( FloatingDebrisVortexController ), -5f );
		// The vortex variant is checked with a parent object.
		plank.transform.parent = Make( "Vortex" ).transform;
		Host.Run( 50 );

		// 0.1 a second each fixed step of 0.02: 0.002 of velocity a step.
		Assert.Equal( 0.1f, crate.rigidbody.velocity.y, 3 );
		Assert.Equal( -0.1f, barrel.rigidbody.velocity.y, 3 );
		Assert.Equal( 0.1f, plank.rigidbody.velocity.y, 3 );
	}

	[Fact]
	public void APointConstraintFollowsTheTargetOnItsAxesAndInsideItsBox()
	{
		GameObject target = Make( "Target" );
		target.transform.position = new Vector3( 5, 6, 7 );
		PointConstraint follow = Make( "Follower", typeof( PointConstraint ) ).GetComponent<PointConstraint>();
		follow.target = target;
		follow.offset = new Vector3( 0, 1, 0 );
		follow.affectedAxis = new bool[] { true, true, false };
		follow.transform.position = new Vector3( 0, 0, -3 );
		// x and y follow the target plus the offset, giving 5 and 6 + 1 = 7. z is not an affected
		// axis and keeps -3.
		Host.Step();
		Near( new Vector3( 5, 7, -3 ), follow.transform.position );

		BoxCollider box = Make( "Bounds", typeof( BoxCollider ) ).GetComponent<BoxCollider>();
		box.size = new Vector3( 4, 4, 4 );
		follow.boundingBox = box;
		follow.useBounds = true;
		Host.Step();
		// A box of size 4 at the origin clamps each axis to plus or minus 2: x 5 becomes 2, y 7
		// becomes 2 and z -3 becomes -2.
		Near( new Vector3( 2, 2, -2 ), follow.transform.position );
	}

	[Fact]
	public void ACollidablePointConstraintClosesOnItsTargetAtCappedSpeedAndResets()
	{
		GameObject target = Make( "Target" );
		CollidablePointConstraint chaser = Make( "Chaser", typeof( CollidablePointConstraint ) ).GetComponent<CollidablePointConstraint>();
		chaser.target = target;
		chaser.isCapSpeed = true;
		Host.Step();

		target.transform.position = new Vector3( 4, 0, 0 );
		// With the speed capped, two frames bring the chaser only to x 1 of the target's 4.
		Host.Run( 2 );
		Near( new Vector3( 1, 0, 0 ), chaser.transform.position );

		// A bouncy one: the move after a wall hit leaves the wall, plus its minimum bounce, once.
		chaser.isBouncy = true;
		chaser.minBounceVector = new Vector3( 0, 1, 0 );
		ControllerColliderHit hit = new ControllerColliderHit();
		hit.normal = new Vector3( -1, 0, 0 );
		hit.moveDirection = new Vector3( 1, 0, 0 );
		chaser.SendMessage( "OnControllerColliderHit", hit );
		// After a hit with normal -x against a +x move, the next frame takes the chaser back to x
		// 0.5 and adds the minimum bounce of 1 in y. The frame after that resumes closing in.
		Host.Step();
		Near( new Vector3( 0.5f, 1, 0 ), chaser.transform.position );
		Host.Step();
		Assert.True( chaser.transform.position.x > 0.9f );

		// Restore returns the chaser to its starting position at the origin.
		SceneStateManager.Restore();
		Near( Vector3.zero, chaser.transform.position );
	}

	[Fact]
	public void OrientationCopiesTheTargetFacesTheMotionAndConstraintLocksAxes()
	{
		GameObject target = Make( "Target" );
		target.transform.rotation = Quaternion.Euler( 0, 45, 0 );
		OrientConstraint orient = Make( "Copier", typeof( OrientConstraint ) ).GetComponent<OrientConstraint>();
		orient.target = target;
		orient.offset = new Vector3( 0, 10, 0 );
		OrientToVelocity boat = Make( "Boat", typeof( OrientToVelocity ) ).GetComponent<OrientToVelocity>();
		boat.rotateSmooth = 50f;
		Constraint locked = Make( "Locked", typeof( Constraint ) ).GetComponent<Constraint>();
		locked.transform.position = new Vector3( 1, 2, 3 );
		locked.positionAxes = new bool[] { false, true, false };
		locked.rotationAxes = new bool[] { true, false, true };
		locked.startingPosition = true;
		locked.startingRotation = true;
		Host.Step();

		// After its start, the locked object is moved and turned. A true entry holds the starting
		// value, so the y position stays 2 and the x and z rotations stay 0.
		locked.transform.position = new Vector3( 5, 9, 5 );
		locked.transform.rotation = Quaternion.Euler( 30, 40, 50 );
		for ( int i = 0; i < 3; i++ )
		{
			// The boat moves diagonally in x and z, so facing its motion means a yaw of 45.
			boat.transform.position += new Vector3( 0.1f, 0, 0.1f );
			Host.Step();
		}
		// 45 from the target plus the offset of 10.
		Assert.Equal( 55f, orient.transform.eulerAngles.y, 2 );
		Assert.Equal( 45f, boat.transform.eulerAngles.y, 2 );
		Near( new Vector3( 5, 2, 5 ), locked.transform.position );
		Near( new Vector3( 0, 40, 0 ), locked.transform.eulerAngles );

		// Turning 90 degrees or more from the start is not followed.
		boat.transform.position += new Vector3( 0.1f, 0, -0.1f );
		Host.Step();
		Assert.Equal( 45f, boat.transform.eulerAngles.y, 2 );
	}

	[Fact]
	public void AScalarGrowsOnlyOnceStartedAndStopsAtItsMaximum()
	{
		Scalar scalar = Make( "Bubble", typeof( Scalar ) ).GetComponent<Scalar>();
		scalar.deltaScale = new Vector3( 1, 0, 0 );
		scalar.clampScale = true;
		scalar.scaleMax = new Vector3( 2.5f, 100, 100 );
		// Before StartScaling, nothing grows.
		Host.Run( 10 );
		Assert.Equal( Vector3.one, scalar.transform.localScale );

		scalar.SendMessage( "StartScaling" );
		Host.Run( 50 );
		// x grows by deltaScale at 1 per second, so 50 frames, one second, take it from 1 to 2. It
		// then stops at scaleMax 2.5.
		Near( new Vector3( 2, 1, 1 ), scalar.transform.localScale );
		Host.Run( 50 );
		Near( new Vector3( 2.5f, 1, 1 ), scalar.transform.localScale );
	}

	[Fact]
	public void AStaggeredAnimationStartsOnceWithinItsMaximumDelay()
	{
		GameObject kelp = Make( "Kelp", typeof( RandomAnimationStagger ) );
		kelp.animation.playAutomatically = false;
		kelp.animation.AddClip( new AnimationClip { length = 10f }, "sway" );
		RandomAnimationStagger stagger = kelp.GetComponent<RandomAnimationStagger>();
		stagger.animationToPlay = "sway";
		stagger.maxStagger = 0.5f;
		// The 30 frames (0.6 s) outlast the 0.5 s maximum stagger, so the clip is playing. Once
		// stopped, it is not started again.
		Host.Run( 30 );
		Assert.True( kelp.animation.IsPlaying( "sway" ) );

		kelp.animation.Stop();
		Host.Run( 50 );
		Assert.False( kelp.animation.IsPlaying( "sway" ) );
	}

	[Fact]
	public void InDebugModeTheOverlaysShowFramesPerSecondAndTheAccelerometer()
	{
		StartGame();
		// This object is added before debugMode is set, so its counter turns off and its text
		// stays empty.
		GameObject hidden = Make( "Release", typeof( GUIText ), typeof( fpsCounter ), typeof( iOSOutputVariables ) );
		Host.Step();
		GlobalVars.SetVariable( "debugMode", true );
		GameObject overlay = Make( "Debug", typeof( GUIText ), typeof( fpsCounter ), typeof( iOSOutputVariables ) );
		// This value feeds the accelerometer line of the overlay text.
		Host.Acceleration = new Vector3( 0, -1, 0 );
		Host.Run( 60 );

		Assert.False( hidden.GetComponent<fpsCounter>().enabled );
		Assert.Equal( "", hidden.guiText.text );
		Assert.True( overlay.GetComponent<fpsCounter>().enabled );
		// fps is a private field; at 0.02 s a frame it reads 50.
		Assert.Equal( 50f, (float)typeof( fpsCounter ).GetField( "fps", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic ).GetValue( overlay.GetComponent<fpsCounter>() ), 0 );
		Assert.StartsWith( "Acceleration: " + new Vector3( 0, -1, 0 ) + "\nRotationRate: ", overlay.guiText.text );
	}

	[Fact]
	public void ACocos2DPlistGivesNamedFramesAndBadXmlGivesNone()
	{
		TextAsset plist = LoadText( "test_atlas",
			"<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>frames</key><dict>" +
			"<key>hero.walk.png</key><dict><key>frame</key><string>{{2,4},{30,40}}</string><key>rotated</key><true/>" +
			"<key>sourceColorRect</key><string>{{1,1},{28,38}}</string><key>sourceSize</key><string>{32,42}</string></dict>" +
			"<key>coin</key><dict><key>frame</key><string>{{40,0},{16,16}}</string><key>rotated</key><false/></dict>" +
			"</dict><key>metadata</key><dict><key>format</key><integer>2</integer></dict></dict></plist>" );
		// The .png extension is dropped from frame names, which gives "hero.walk".
		TextureAtlas atlas = TextureAtlasUtil.GetTextureAtlas( plist, TextureAtlasFormat.COCOS2D );

		Assert.Equal( 2, atlas.Frames.Count );
		TextureAtlasFrame hero = atlas.GetFrame( "hero.walk" );
		Assert.Equal( new Vector2( 2, 4 ), hero.Position );
		// The width and height come from sourceColorRect, the source size from sourceSize and the
		// position from frame.
		Assert.Equal( new float[] { 28, 38, 32, 42 }, new float[] { hero.Width, hero.Height, hero.SourceWidth, hero.SourceHeight } );
		Assert.True( hero.Rotated );
		Assert.Equal( new Vector2( 40, 0 ), atlas.GetFrame( "coin" ).Position );
		Assert.False( atlas.GetFrame( "coin" ).Rotated );

		// Text that is not XML gives an atlas with no frames.
		Assert.Empty( TextureAtlasUtil.GetTextureAtlas( LoadText( "test_bad_atlas", "frames: none" ), TextureAtlasFormat.COCOS2D ).Frames );
	}

	[Fact]
	public void PropertiesFilesSplitAtTheFirstEqualsAndLocalizationReadsThem()
	{
		StartGame();
		Assert.Equal( "Ocean Game", Localization.GetText( "GAME_TITLE" ) );

		// Only the first = splits a line, so the URL keeps its ?a=b. The line without = is skipped
		// and "empty=" gives an empty value, two entries in all.
		PropertiesFile props = WithResource( "test_props", "url=http://127.0.0.1/?a=b\nno separator\nempty=\n", () => new PropertiesFile( "test_props" ) );
		Assert.Equal( "http://127.0.0.1/?a=b", props.GetProperty( "url" ) );
		Assert.Equal( 2, props.Properties.Count );
		// Values are returned only for keys that exist, so "missing" is left out and only the
		// empty value remains.
		Assert.Equal( new string[] { "" }, props.GetProperties( new string[] { "missing", "empty" } ) );
	}

	[Fact]
	public void QueryStringsRoundTripAndNamesGiveTheirIndex()
	{
		Hashtable fields = new Hashtable();
		fields["score"] = 120;
		fields["name"] = "ann";
		// Values come back as strings, so 120 returns as "120".
		Hashtable back = Utils.GetRequestStringToHashtable( "http://127.0.0.1/post?" + Utils.HashtableToGetRequestString( fields ) );
		Assert.Equal( 2, back.Count );
		Assert.Equal( "120", back["score"] );
		Assert.Equal( "ann", back["name"] );
		// A query with nothing after ? gives an empty table.
		Assert.Empty( Utils.GetRequestStringToHashtable( "http://127.0.0.1/post?" ) );
		// With no ?, the whole string is read as the query. "x=a=b" splits at the first =, and
		// "flag", which has no =, is dropped.
		Hashtable loose = Utils.GetRequestStringToHashtable( "x=a=b&flag" );
		Assert.Equal( new DictionaryEntry( "x", "a=b" ), Assert.Single( loose ) );

		// The number after "lvl" is the index.
		Assert.Equal( 3, Utils.LevelNameToIndex( "lvl3" ) );
		Assert.Equal( 2, Utils.FindIndexInArray( new object[] { "main", "loader", "level1" }, "level1" ) );
		// -1 when the value is not in the array.
		Assert.Equal( -1, Utils.FindIndexInArray( new object[] { "main" }, "level1" ) );
	}

	/// <summary>Receives the timer messages the player would.</summary>
	private class TimerListener : MonoBehaviour
	{
		/// <summary>
		/// Records every message received, in order, for the test to read.
		/// </summary>
		public List<string> heard = new List<string>();

		/// <summary>
		/// The method names match the messages the trigger sends, so SendMessage finds them.
		/// </summary>
		void OnChangeTimersEnabled( bool enabled )
		{
			heard.Add( "enabled " + enabled );
		}

		void OnChangeTimersStopped()
		{
			heard.Add( "stopped" );
		}
	}

	private static void AddTween( GameObject go, string name, Vector3 amount )
	{
		// A MoveBy of the given amount over 0.5 s. iTweenEventTrigger selects tweens by tweenName.
		iTweenEvent tween = go.AddComponent<iTweenEvent>();
		tween.tweenName = name;
		tween.type = iTweenEvent.TweenType.MoveBy;
		tween.values = iTween.Hash( "amount", amount, "time", 0.5f );
	}

	private static GameObject Debris( Type controller, float y )
	{
		GameObject go = Make( "Debris", typeof( Rigidbody ), controller );
		go.rigidbody.useGravity = false;
		go.transform.position = new Vector3( 0, y, 0 );
		return go;
	}

	private static TextAsset LoadText( string name, string text )
	{
		// Loads while the file exists; the asset is returned after the file has been deleted.
		return WithResource( name, text, () => Resources.Load( name, typeof( TextAsset ) ) as TextAsset );
	}

	/// <summary>What load gives while the Resources folder holds a text file written for the moment.</summary>
	private static T WithResource<T>( string name, string text, Func<T> load )
	{
		// Written into the Resources folder next to the test binaries, which must already exist.
		string file = Path.Combine( AppContext.BaseDirectory, "Resources", name + ".txt" );
		File.WriteAllText( file, text );
		try
		{
			return load();
		}
		finally
		{
			// Deleted in finally even if load throws, so no file is left for later tests.
			File.Delete( file );
		}
	}

	private static void Near( Vector3 expected, Vector3 actual )
	{
		// A distance under 0.01 rather than exact equality allows for floating-point drift over
		// frame steps.
		Assert.True( Vector3.Distance( expected, actual ) < 0.01f, "expected " + expected + " but was " + actual );
	}
}
