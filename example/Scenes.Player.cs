/*
 * Builds the side-scroll level's player and HUD as plain objects with their scripts, setting
 * fields the way a scene file would. Player and Hud each keep their root inactive while components
 * are added and fields are set, then activate it. Whichever of the two is built second finds the
 * other by name and wires both sides: the input's HUD and the buttons' player. So the level may
 * build them in either order. SceneObject reuses an object the level already has, Under always
 * makes a new child, and Clips fills an Animation with named clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The side-scroll levels' player and HUD, as a level scene file holds them.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Clips gives each name a clip whose length depends on its suffix.
	/// </summary>
	static readonly string[] crabClips = { "landWalk", "land", "bump", "boatIdle_repeat", "jump", "jump2x", "fall_repeat", "glide_start",
		"glide_repeat", "glide_repeat_jiggle", "airdive", "airdive_land", "dive", "boatDive", "swim", "float", "float_repeat", "surface",
		"speedfloat", "speedfloat_repeat", "speedfloat_end", "death" };
	static readonly string[] ballClips = { "landWalk", "jump", "bob_repeat", "dive", "swim", "float", "float_repeat",
		"speedfloat", "speedfloat_repeat", "speedfloat_end" };
	static readonly string[] whipClips = { "glide_start", "glide_repeat", "glide_repeat_jiggle", "glide_end" };

	/// <summary>
	/// The object named "Player" with its scripts, its Crab, Ball/BallAnim and Whip/WhipAnim and their clips, its sounds and trail;
	/// beside it the scene objects it refers to (MainCamera, Water, SpawnPoint, CameraGoal, Splash), made when the level has none.
	/// Its scripts wake once every reference is set, as a scene's do. Wired to the HUD when Hud() has been built.
	/// </summary>
	public static GameObject Player()
	{
		// An existing MainCamera is kept as found, and no components are added to it; the same
		// holds for every SceneObject call below.
		GameObject camera = SceneObject( "MainCamera", typeof( Camera ), typeof( CameraController ) );
		GameObject water = SceneObject( "Water", typeof( BoxCollider ) );
		// The trigger flag and the spawn position below are set whether the object was found or
		// just made.
		water.collider.isTrigger = true;
		GameObject spawnPoint = SceneObject( "SpawnPoint" );
		spawnPoint.transform.position = new Vector3( 20, 1, 0 );
		SceneObject( "CameraGoal" );
		GameObject splash = SceneObject( "Splash" );
		GameObject emitter = Under( splash, "SplashEmitter", typeof( ParticleEmitter ) );
		GameObject fade = SceneObject( "DeathFade", typeof( GUITexture ) );

		GameObject player = new GameObject( "Player" );
		// Inactive while being assembled, so the scripts' Awake and OnEnable wait for the
		// activation at the end, when their references are filled.
		player.active = false;
		player.AddComponent<CharacterController>();
		SideScrollPlayerInput input = player.AddComponent<SideScrollPlayerInput>();
		// Null when Hud() has not run yet; Hud() sets it later in that case.
		input.HUD = GameObject.Find( "HUD" );
		Spawner spawner = player.AddComponent<Spawner>();
		spawner.initialSpawnPoint = spawnPoint.transform;
		spawner.mainCameraObject = camera;

		GameObject sounds = Under( player, "Sounds" );
		PlayerSoundsController playerSounds = player.AddComponent<PlayerSoundsController>();
		playerSounds.defaultTarget = sounds;
		playerSounds.playerSounds = new List<PlayerSound>();
		// One SoundSource per key, named by the key in lower case; PlayerSound is given the same
		// target and name.
		foreach ( PlayerSound.PlayerSoundKeys key in Enum.GetValues( typeof( PlayerSound.PlayerSoundKeys ) ) )
		{
			SoundSource source = sounds.AddComponent<SoundSource>();
			source.name = key.ToString().ToLower();
			// Only these four keys loop; every other sound plays once.
			source.loop = key == PlayerSound.PlayerSoundKeys.WATER || key == PlayerSound.PlayerSoundKeys.BOAT_WATER
				|| key == PlayerSound.PlayerSoundKeys.LAND_WALK || key == PlayerSound.PlayerSoundKeys.GLIDE_REPEAT;
			playerSounds.playerSounds.Add( new PlayerSound( key, sounds, source.name ) );
		}

		SideScrollPlayerController controller = player.AddComponent<SideScrollPlayerController>();
		controller.water = water;
		controller.playerSounds = playerSounds;
		controller.zSnapPositions = new float[] { 0 };

		GameObject shield = Under( player, "Shield", typeof( MeshRenderer ) );
		player.AddComponent<ShieldController>().shield = shield;
		PlayerDeathController death = player.AddComponent<PlayerDeathController>();
		death.playerSounds = playerSounds;
		death.guiTexture = fade.guiTexture;
		death.deathCameraKey = Under( player, "DeathCameraKey", typeof( CameraKeyTrigger ) ).GetComponent<CameraKeyTrigger>();

		SplasherController splasher = player.AddComponent<SplasherController>();
		splasher.water = water;
		splasher.splash = splash;
		splasher.playerSounds = playerSounds;
		splasher.splashEmitters = new GameObject[] { emitter };
		splasher.splashIsContinuous = new bool[] { true };
		splasher.emitLength = 0.5f;
		splasher.emitLengthJitter = 0.25f;
		splasher.velocitySensitivityJitter = 0.5f;

		Clips( Under( player, "Crab", typeof( Animation ) ), crabClips );
		Clips( Under( Under( player, "Ball" ), "BallAnim", typeof( Animation ) ), ballClips );
		GameObject whip = Under( Under( player, "Whip" ), "WhipAnim", typeof( Animation ) );
		Clips( whip, whipClips );
		whip.animation.playAutomatically = false;
		Under( whip, "WhipMesh", typeof( MeshRenderer ) ).renderer.enabled = false;

		MultipliedTrailRenderer trail = Under( player, "Trail", typeof( MultipliedTrailRenderer ) ).GetComponent<MultipliedTrailRenderer>();
		trail.Settings = new MultipliedTrailRenderer.TrailSettings[] { new MultipliedTrailRenderer.TrailSettings(),
			new MultipliedTrailRenderer.TrailSettings(), new MultipliedTrailRenderer.TrailSettings() };
		// Each setting gets index + 1 for all three values: the first gets 1, 1, 1 and the third
		// gets 3, 3, 3.
		for ( int i = 0; i < trail.Settings.Length; i++ )
		{
			trail.Settings[i].MinMultiplierValue = i + 1;
			trail.Settings[i].Time = i + 1;
			trail.Settings[i].StartWidth = i + 1;
		}
		trail.activeSetting = trail.Settings[0];

		// Found only when Hud() ran first; otherwise Hud() sets the buttons' player itself.
		GameObject hud = GameObject.Find( "HUD/PlayerButtons" );
		if ( hud != null )
		{
			hud.GetComponent<PlayerButtonController>().player = player;
		}
		player.active = true;
		return player;
	}

	/// <summary>
	/// The HUD: HUD (HUDController) / PlayerButtons (PlayerButtonController) / JumpButton and DiveButton at the bottom corners with
	/// their hint tweens, HUD/IgnoreRect (the pause corner, top right), and the UICamera. Wired to the player when Player() has been built.
	/// </summary>
	public static GameObject Hud()
	{
		GameObject uiCamera = SceneObject( "UICamera", typeof( Camera ) );
		GameObject hud = new GameObject( "HUD" );
		// Held inactive for the same reason as the player's root.
		hud.active = false;
		hud.AddComponent<HUDController>();
		GameObject buttons = Under( hud, "PlayerButtons" );
		PlayerButtonController hints = buttons.AddComponent<PlayerButtonController>();
		// The jump button gets three tweens and the dive button two; their names match the
		// tween-name fields set below.
		hints.jumpButton = HudButton( buttons, "JumpButton", new Vector2( 150, 150 ), "jump", "speedFloat", "glide" );
		hints.diveButton = HudButton( buttons, "DiveButton", new Vector2( 1770, 150 ), "dive", "airDive" );
		hints.jumpTweenName = "jump";
		hints.speedFloatTweenName = "speedFloat";
		hints.glideTweenName = "glide";
		hints.diveTweenName = "dive";
		hints.airDiveTweenName = "airDive";

		HUDIgnoreRect ignore = Under( hud, "IgnoreRect" ).AddComponent<HUDIgnoreRect>();
		ignore.camera = uiCamera.camera;
		ignore.pixelOrigin = HUDIgnoreRect.PixelOrigin.TOP_RIGHT;
		ignore.pixelSize = new Vector2( 200, 200 );
		ignore.display = false;

		// Present only when Player() was built first; that case fills both the hints' player and
		// the input's HUD.
		GameObject player = GameObject.Find( "Player" );
		if ( player != null )
		{
			hints.player = player;
			player.GetComponent<SideScrollPlayerInput>().HUD = hud;
		}
		hud.active = true;
		return hud;
	}

	static GameObject HudButton( GameObject parent, string name, Vector2 position, params string[] tweens )
	{
		GameObject go = Under( parent, name );
		Button button = go.AddComponent<Button>();
		button.m_position = position;
		button.m_width = 200;
		button.m_height = 200;
		foreach ( string tween in tweens )
		{
			// Several TweenGUIObjects share one object and differ only by m_name.
			TweenGUIObject hint = go.AddComponent<TweenGUIObject>();
			hint.m_name = tween;
			hint.m_propertyTo = new Vector2( 1.2f, 1.2f );
		}
		return go;
	}

	// The level's object of that name, or a new one with these components.
	static GameObject SceneObject( string name, params Type[] components )
	{
		GameObject go = GameObject.Find( name );
		// Components are added only to a new object; a found one is returned unchanged.
		if ( go == null )
		{
			go = new GameObject( name );
			foreach ( Type type in components )
			{
				go.AddComponent( type );
			}
		}
		return go;
	}

	static GameObject Under( GameObject parent, string name, params Type[] components )
	{
		GameObject go = new GameObject( name );
		// The child is parented first, so the zero local position places it at the parent's
		// origin.
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		foreach ( Type type in components )
		{
			go.AddComponent( type );
		}
		return go;
	}

	static void Clips( GameObject go, string[] names )
	{
		foreach ( string name in names )
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			// "glide_repeat_jiggle" and "float_repeat" get 1 second; "jump" and "death" get 0.5.
			clip.length = name.EndsWith( "_repeat" ) || name.EndsWith( "_jiggle" ) ? 1f : 0.5f;
			// Each clip is stored under its own name, so the name passed to Clips is also the name
			// used to play it.
			go.animation.AddClip( clip, name );
		}
	}
}
