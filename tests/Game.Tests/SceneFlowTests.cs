/*
 * Checks how scenes start, hand over and reset: per-scene main scripts, saved progress in the
 * GlobalVars store, changes through the loading scene, the SceneTracker's level order, bumper
 * movies, in-place resets and Play Again. Each scene is built by a callback passed to
 * Host.RegisterScene, which the host runs when that scene loads. Load changes scene directly and
 * steps once, so the new scene's objects exist before asserting. Most tests read GlobalVars and
 * Application.loadedLevelName after a load to see what the scene's script changed. One test
 * restarts the game with Host.Clear and StartGame to see what PlayerPrefs kept.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SceneFlowTests : GameTest
{
	// ---- scene main scripts ----

	[Fact]
	public void SceneMainKeepsTheScreenAwakeAndFadesItsMusicIn()
	{
		StartGame();
		// The screen is set to sleep normally first, so NeverSleep afterwards can only come from
		// SceneMain.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Host.RegisterScene( "intro", () =>
		{
			SceneMain main = Make( "SceneMain", typeof( SceneMain ) ).GetComponent<SceneMain>();
			main.bgMusicClip = "Music/intro";
			main.bgMusicFadeType = BackgroundMusicController.FadeTypes.FADE_IN;
		} );

		Load( "intro" );
		// SceneMain's clip plays on the BackgroundMusic object. With FADE_IN it starts under 0.1
		// volume and reaches 1 within 60 steps.
		AudioSource music = GameObject.Find( "BackgroundMusic" ).GetComponent<AudioSource>();
		float startVolume = music.volume;
		Host.Run( 60 );

		Assert.Equal( SleepTimeout.NeverSleep, Screen.sleepTimeout );
		Assert.True( music.isPlaying );
		Assert.True( startVolume < 0.1f );
		Assert.Equal( 1f, music.volume );
	}

	[Fact]
	public void MenuScenesStartTheirPageAndLevelFourGrantsItsAward()
	{
		StartGame();
		Host.RegisterScene( "level_select", () => Make( "SceneMain", typeof( LevelSelectMain ) ) );
		Host.RegisterScene( "awards_menu", () => Make( "SceneMain", typeof( AwardsMenuMain ) ) );
		Host.RegisterScene( "level4", () => Make( "SceneMain", typeof( Level4Main ) ) );

		Load( "level_select" );
		// Unlike SceneMain, level select leaves the sleep setting alone. Menu pages are stored as
		// the string "1", not a number.
		Assert.Equal( SleepTimeout.SystemSetting, Screen.sleepTimeout );
		Assert.Equal( "1", GlobalVars.GetVariable( "levelSelectPage" ) );

		Load( "awards_menu" );
		Assert.Equal( "1", GlobalVars.GetVariable( "page" ) );

		Load( "level4" );
		// The extra step gives Level4Main the frame after its load before award 14 is checked.
		Host.Step();
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_14Complete" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "gotAchievement" ) );
	}

	[Theory]
	[InlineData( true, "main_menu3d" )]
	[InlineData( false, "fmv1" )]
	public void AVideoSceneSkipsToItsNextSceneOnceItsMovieWasSeen( bool played, string shown )
	{
		StartGame();
		// Music is started first so the isPlaying check shows what the video scene did to it. A
		// seen movie skips straight to main_menu3d with the music still on; an unseen one stays on
		// fmv1 and the music stops.
		BackgroundMusicController.Play( "Music/menu", BackgroundMusicController.FadeTypes.NONE );
		GlobalVars.SetVariable( "fmv1Played", played );
		Host.RegisterScene( "fmv1", () =>
		{
			VideoSceneMain main = Make( "SceneMain", typeof( VideoSceneMain ) ).GetComponent<VideoSceneMain>();
			main.autoSkipGlobalVarName = "fmv1Played";
			main.nextScene = "main_menu3d";
			main.showSceneLoader = false;
		} );

		Load( "fmv1" );
		Host.Step();

		Assert.Equal( shown, Application.loadedLevelName );
		Assert.Equal( played, GameObject.Find( "BackgroundMusic" ).GetComponent<AudioSource>().isPlaying );
		// The flag ends up true in both cases, so the movie counts as seen after its first
		// showing.
		Assert.Equal( true, GlobalVars.GetVariable( "fmv1Played" ) );
	}

	// ---- the game-variable store ----

	[Fact]
	public void ProgressSavedByTheResultsSceneIsLoadedBackOnTheNextRun()
	{
		StartGame();
		Assert.Equal( 0, GlobalVars.GetVariable( "lvl2HighScore" ) );
		// A fresh game starts with zero high scores and names "loader" as the loading scene.
		Assert.Equal( "loader", Scene.LoadingScene );
		GlobalVars.SetVariable( "lvl2HighScore", 1200 );
		GlobalVars.SetVariable( "AWARD_3Complete", true );
		GlobalVars.SetVariable( "score", 1200 );
		Host.RegisterScene( "results", () => Make( "SceneMain", typeof( ResultsMain ) ) );
		// Loading the results scene saves progress. Host.Clear followed by StartGame then acts as
		// a new run, which reads back the high score and award but starts score at 0.
		Load( "results" );

		Host.Clear();
		StartGame();

		Assert.Equal( 1200, GlobalVars.GetVariable( "lvl2HighScore" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_3Complete" ) );
		Assert.Equal( 0, GlobalVars.GetVariable( "score" ) );
	}

	[Theory]
	[InlineData( "level3", 0, "lvl3" )]
	[InlineData( "bonus_3", 900, "lvl2" )]
	[InlineData( "level_select", 900, "lvl2" )]
	public void LoadingAMainLevelClearsTheRunAndNamesTheLevel( string scene, int score, string level )
	{
		StartGame();
		Load( "level2" );
		GlobalVars.SetVariable( "score", 900 );
		GlobalVars.SetVariable( "lvl2HighScore", 900 );

		// Only a main level clears the run: level3 resets score to 0 and sets currentLevel to
		// lvl3, while bonus_3 and level_select keep score 900 and currentLevel lvl2. The high
		// score survives in every case.
		Load( scene );

		Assert.Equal( score, GlobalVars.GetVariable( "score" ) );
		Assert.Equal( level, GlobalVars.GetVariable( "currentLevel" ) );
		Assert.Equal( 900, GlobalVars.GetVariable( "lvl2HighScore" ) );
	}

	// ---- changing scene ----

	[Fact]
	public void ALoadThroughTheLoadingSceneReachesItsTargetAndTheTrackerNamesIt()
	{
		StartGame();
		Host.RegisterScene( "loader", () => Make( "Loading" ) );
		Host.RegisterScene( "level1", () => Make( "Level" ) );
		SceneTracker tracker = SceneTracker.GetSceneTracker();

		// Without false, ChangeScene goes through the loading scene. One step shows loader with
		// its Loading object, the next reaches level1 and drops that object, and the tracker names
		// the level on the step after that.
		Scene.ChangeScene( "level1" );
		Host.Step();
		Assert.Equal( "loader", Application.loadedLevelName );
		Assert.NotNull( GameObject.Find( "Loading" ) );
		Host.Step();
		Assert.Equal( "level1", Application.loadedLevelName );
		Assert.Null( GameObject.Find( "Loading" ) );
		Host.Step();
		Assert.Equal( SceneTracker.LevelNames.LevelOne, tracker.CurrentLevel );
		Assert.Equal( SceneTracker.LevelNames.BonusOne, tracker.NextLevel );

		// The first scene's object, SceneLoader with it, lasts across both loads.
		Assert.Same( Scene.Loader, GameObject.Find( "main" ).GetComponent<SceneLoader>() );
		// credits is not a level, so the tracker's current level becomes NULL.
		Scene.ChangeScene( "credits", false );
		Host.Run( 2 );
		Assert.Equal( "credits", Application.loadedLevelName );
		Assert.Equal( SceneTracker.LevelNames.NULL, tracker.CurrentLevel );
	}

	[Fact]
	public void ChangeSceneTimerChangesSceneOnceItsTimeHasPassed()
	{
		StartGame();
		Host.RegisterScene( "intro", () =>
		{
			ChangeSceneTimer timer = Make( "Timer", typeof( ChangeSceneTimer ) ).GetComponent<ChangeSceneTimer>();
			timer.time = 1f;
			timer.sceneName = "main_menu3d";
			timer.showSceneLoader = false;
		} );
		Load( "intro" );

		// The timer is set to 1 second: at 45 steps the intro still shows, and by 55 it has
		// changed, consistent with 50 steps to the second.
		Host.Run( 45 );
		Assert.Equal( "intro", Application.loadedLevelName );
		Host.Run( 10 );
		Assert.Equal( "main_menu3d", Application.loadedLevelName );
	}

	// ---- level order ----

	[Theory]
	[InlineData( "level3", SceneTracker.LevelNames.LevelThree, SceneTracker.LevelNames.BonusThree, SceneTracker.LevelNames.BonusTwo, true, false )]
	[InlineData( "bonus_2", SceneTracker.LevelNames.BonusTwo, SceneTracker.LevelNames.LevelThree, SceneTracker.LevelNames.LevelTwo, false, true )]
	[InlineData( "bonus_6", SceneTracker.LevelNames.BonusSix, SceneTracker.LevelNames.NULL, SceneTracker.LevelNames.LevelSix, false, true )]
	[InlineData( "credits", SceneTracker.LevelNames.NULL, SceneTracker.LevelNames.LevelOne, SceneTracker.LevelNames.NULL, false, false )]
	public void TheTrackerFollowsTheLevelShownInTheInterleavedOrder( string scene, SceneTracker.LevelNames current, SceneTracker.LevelNames next, SceneTracker.LevelNames prev, bool game, bool bonus )
	{
		// Levels and bonus levels alternate: level3 is followed by bonus_3 and preceded by
		// bonus_2, and bonus_6 has no next level. A non-level scene such as credits reports NULL
		// as current and previous, with LevelOne as next.
		Host.RegisterScene( scene, Scenes.MainScene );
		StartGame( scene );
		SceneTracker tracker = SceneTracker.GetSceneTracker();

		Assert.Equal( current, tracker.CurrentLevel );
		Assert.Equal( next, tracker.NextLevel );
		Assert.Equal( prev, tracker.PrevLevel );
		Assert.Equal( game, tracker.IsCurrentGameLevel );
		Assert.Equal( bonus, tracker.IsCurrentBonusLevel );
	}

	// ---- movies ----

	[Fact]
	public void ABumperMoviePlaysItsFileFullScreenThenChangesScene()
	{
		StartGame();
		Host.RegisterScene( "fmv2", () =>
		{
			BumperMovie movie = Make( "Movie", typeof( BumperMovie ) ).GetComponent<BumperMovie>();
			movie.movieName = "bumper.mp4";
			movie.sceneName = "level_select";
			movie.showSceneLoader = false;
		} );
		StringWriter log = new StringWriter();
		// Console output is captured to read the line the movie call logs. It is restored in the
		// finally block so later tests write to the real console.
		TextWriter console = Console.Out;
		Console.SetOut( log );
		try
		{
			Load( "fmv2" );
			Host.Step();
		}
		finally
		{
			Console.SetOut( console );
		}

		// The file is looked for under Application.persistentDataPath and played with
		// CancelOnInput, and the scene has changed to level_select by the step after the load.
		Assert.Contains( "PlayFullScreenMovie: " + Application.persistentDataPath + "/bumper.mp4 (CancelOnInput)", log.ToString() );
		Assert.Equal( "level_select", Application.loadedLevelName );
	}

	// ---- retrying in place ----

	[Fact]
	public void ChangingToTheSceneShownResetsItInPlace()
	{
		StartGame();
		GameObject rock = Make( "Rock", typeof( ResetPosition ) );
		rock.transform.position = new Vector3( 1, 2, 3 );
		Host.Step();
		rock.transform.position = new Vector3( 50, 0, 0 );

		// Changing to the scene already shown resets it in place. The same rock object is checked
		// afterwards, so the scene was not rebuilt, and it is back at (1, 2, 3), where it stood on
		// the first step.
		Scene.ChangeScene( "main" );
		Host.Step();

		Assert.Equal( "main", Application.loadedLevelName );
		Assert.Equal( new Vector3( 1, 2, 3 ), rock.transform.position );
	}

	[Fact]
	public void AnInPlaceResetPutsBackWhatEachResetHelperKeeps()
	{
		StartGame();
		GameObject title = Make( "Title", typeof( GUIObject ) );
		GameObject pearl = Make( "Pearl" );
		GameObject pearls = Make( "Pearls", typeof( ResetActive ) );
		pearls.GetComponent<ResetActive>().affectThisObject = false;
		pearls.GetComponent<ResetActive>().affectOtherObjects = true;
		pearls.GetComponent<ResetActive>().otherObjects = new GameObject[] { pearl };
		pearls.GetComponent<ResetActive>().resetActiveTo = true;
		GameObject hint = Make( "Hint", typeof( ResetActive ) );
		GameObject hintText = Child( hint, "Text" );
		GameObject whale = Make( "Whale", typeof( ResetPosition ), typeof( ResetWhale ) );
		whale.transform.position = new Vector3( 1, 2, 3 );
		whale.GetComponent<ResetPosition>().initialPosition = new Vector3( 9, 9, 9 );
		GameObject cap = Make( "Cap", typeof( Animation ), typeof( ResetScale ), typeof( ResetAnimation ), typeof( MeshRenderer ), typeof( SetVisible ), typeof( ResetMessage ) );
		AnimationClip celebration = new AnimationClip();
		celebration.length = 2f;
		cap.animation.AddClip( celebration, "celebration_cap" );
		cap.GetComponent<ResetAnimation>().clipsToReset = new string[] { "celebration_cap" };
		cap.GetComponent<ResetMessage>().message = "Deactivate";
		Host.Step();

		// Each helper took its state on the first step. The changes below are what the reset
		// inside ChangeScene must undo, with no step between the change and the checks.
		title.GetComponent<GUIObject>().Position = new Vector2( 400, 300 );
		pearl.active = false;
		whale.transform.position = new Vector3( 50, 0, 0 );
		cap.transform.localScale = new Vector3( 3, 3, 3 );
		cap.renderer.enabled = false;
		Host.Run( 50 );
		Scene.ChangeScene( "main" );

		// The title's GUIObject returns to its first-step Position of zero. The ResetActive on
		// Pearls turns on the pearl it lists but not itself, while Hint's ResetActive, with its
		// fields left as they are, turns off Hint and its child.
		Assert.Equal( Vector2.zero, title.GetComponent<GUIObject>().Position );
		Assert.True( pearl.active );
		Assert.False( hint.active );
		Assert.False( hintText.active );
		// ResetPosition's Reset comes first; ResetWhale's LateReset then puts back where it started.
		Assert.Equal( new Vector3( 1, 2, 3 ), whale.transform.position );
		// The cap's scale returns to one and celebration_cap is playing from time 0 right after
		// the reset. ResetMessage's Deactivate message has turned isScriptActive off.
		Assert.Equal( Vector3.one, cap.transform.localScale );
		Assert.True( cap.animation.IsPlaying( "celebration_cap" ) );
		Assert.Equal( 0f, cap.animation["celebration_cap"].time );
		Assert.False( cap.GetComponent<ResetMessage>().isScriptActive );
		// The renderer switched off before the reset is still off one step later and back on the
		// step after.
		Host.Step();
		Assert.False( cap.renderer.enabled );
		Host.Step();
		Assert.True( cap.renderer.enabled );
	}

	// ---- play again ----

	[Fact]
	public void PlayAgainReplaysTheLevelAndKeepsTheProgress()
	{
		StartGame();
		// Level 1 is loaded first so the run belongs to lvl1 before the results scene is shown.
		Host.RegisterScene( "level1", delegate { } );
		Load( "level1" );
		GlobalVars.SetVariable( "score", 4000 );
		GlobalVars.SetVariable( "lvl1HighScore", 5000 );
		GlobalVars.SetVariable( "AWARD_3Complete", true );
		Host.RegisterScene( "results", () =>
		{
			Make( "SceneMain", typeof( ResultsMain ) );
			PlayAgainButtonController button = Make( "PlayAgain", typeof( PlayAgainButtonController ) ).GetComponent<PlayAgainButtonController>();
			button.label = "PLAY_AGAIN";
			button.position = new Vector2( 100, 100 );
			button.scene = "level1";
		} );
		Load( "results" );

		// Mouse y counts up from the bottom of the screen, so this point is 150 pixels from the
		// top, aimed at the button placed at (100, 100).
		Host.MousePosition = new Vector3( 150, Screen.height - 150, 0 );
		Host.SetMouseButton( 0, true );
		Host.Step();
		Host.SetMouseButton( 0, false );
		// After the release, three steps let the button change to level1. As a main level, level1
		// clears score and sets currentLevel, while the high score and award kept in the store
		// remain.
		Host.Run( 3 );

		Assert.Equal( "level1", Application.loadedLevelName );
		Assert.Equal( 0, GlobalVars.GetVariable( "score" ) );
		Assert.Equal( "lvl1", GlobalVars.GetVariable( "currentLevel" ) );
		Assert.Equal( 5000, GlobalVars.GetVariable( "lvl1HighScore" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_3Complete" ) );
	}

	/// <summary>Changes to the scene without the loading scene and steps the frame that loads it.</summary>
	private static void Load( string scene )
	{
		Scene.ChangeScene( scene, false );
		Host.Step();
	}
}
