/*
 * Drives the game's results, HUD readouts, menus, pause, GUI triggers, fades and legacy GUI
 * placement through the test host, then checks the GlobalVars store, PlayerPrefs, and the GUI
 * objects' visibility, position and textures. Each test calls StartGame first and builds its scene
 * objects with Make and the private helpers at the bottom. It then advances frames with Host.Step
 * or Host.Run before asserting. Tests that click need UICamera and a Button placed by ButtonAt,
 * because Click aims the mouse at that Button's Position. The results tests share SetRun and
 * ShowResults: SetRun writes one run's variables, and ShowResults adds a ShowResultsController and
 * steps one frame so it processes them.
 */
using System;
using UnityEngine;
using Xunit;

public class ResultsAndGuiTests : GameTest
{
	// ---- results and awards ----

	[Fact]
	public void ResultsDoubleTheCappedScoreRankItKeepTheBestAndShowTheLevelsObjects()
	{
		StartGame();
		SetRun( "lvl1", 100000, true, 3, 4, 5 );
		GlobalVars.SetVariable( "totalScore", 1000 );
		GameObject shared = HiddenGUIObject( "Shared" );
		GameObject level1 = HiddenGUIObject( "Level1" );
		GameObject level2 = HiddenGUIObject( "Level2" );

		ShowResults( shared, level1, level2 );

		// Worked numbers: the cap doubles 100000 to 200000, and totalScore becomes 1000 + 200000 =
		// 201000. 200000 falls in rank 2 of level 1's table and also becomes the level's record.
		Assert.Equal( 200000, GlobalVars.GetVariable( "score" ) );
		Assert.Equal( 201000, GlobalVars.GetVariable( "totalScore" ) );
		Assert.Equal( 3, GlobalVars.GetVariable( "totalPearls" ) );
		Assert.Equal( 4, GlobalVars.GetVariable( "totalSandDollars" ) );
		Assert.Equal( 5, GlobalVars.GetVariable( "totalStarfish" ) );
		Assert.Equal( 2, GlobalVars.GetVariable( "scoreRank" ) );
		Assert.Equal( 2, GlobalVars.GetVariable( "lvl1ScoreRank" ) );
		Assert.Equal( 200000, GlobalVars.GetVariable( "lvl1HighScore" ) );
		Assert.Equal( 3, GlobalVars.GetVariable( "lvl1PearlScore" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "newHighScore" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "lvl1Complete" ) );
		Assert.Equal( false, GlobalVars.GetVariable( "showResults" ) );
		// With currentLevel lvl1, the shared and level 1 objects are made visible, while the level
		// 2 object stays hidden as HiddenGUIObject left it.
		Assert.True( shared.GetComponent<GUIObject>().Visible );
		Assert.True( level1.GetComponent<GUIObject>().Visible );
		Assert.False( level2.GetComponent<GUIObject>().Visible );
		// The record and the running total are expected in PlayerPrefs as well as in GlobalVars.
		Assert.Equal( 200000, PlayerPrefs.GetInt( "lvl1HighScore" ) );
		Assert.Equal( 201000, PlayerPrefs.GetInt( "totalScore" ) );

		// A lower run later keeps the record, its counts and the best rank.
		SetRun( "lvl1", 30000, false, 1, 1, 1 );
		ShowResults( shared, level1, level2 );

		// Without the cap, 30000 is not doubled, so this run ranks 1 and scoreRank shows that,
		// while lvl1ScoreRank keeps the earlier 2. The total still grows by 30000, from 201000 to
		// 231000.
		Assert.Equal( 1, GlobalVars.GetVariable( "scoreRank" ) );
		Assert.Equal( 2, GlobalVars.GetVariable( "lvl1ScoreRank" ) );
		Assert.Equal( 200000, GlobalVars.GetVariable( "lvl1HighScore" ) );
		Assert.Equal( 3, GlobalVars.GetVariable( "lvl1PearlScore" ) );
		Assert.Equal( false, GlobalVars.GetVariable( "newHighScore" ) );
		Assert.Equal( 231000, GlobalVars.GetVariable( "totalScore" ) );
	}

	/// <summary>
	/// Rows near a boundary pin the tables down: for lvl1, 24999 gives 0, 25000 gives 1 and 149999
	/// still gives 1. Other levels use other tables: 300000 ranks only 2 on lvl2 while 400000 ranks
	/// 3 on lvl5. The run has no cap, so each score is ranked as given.
	/// </summary>
	[Theory]
	[InlineData( "lvl1", 24999, 0 )]
	[InlineData( "lvl1", 25000, 1 )]
	[InlineData( "lvl1", 149999, 1 )]
	[InlineData( "lvl1", 250000, 3 )]
	[InlineData( "lvl2", 300000, 2 )]
	[InlineData( "lvl3", 249999, 2 )]
	[InlineData( "lvl4", 49999, 0 )]
	[InlineData( "lvl5", 400000, 3 )]
	[InlineData( "lvl6", 599999, 2 )]
	public void EachLevelRanksTheScoreByItsOwnTable( string level, int score, int rank )
	{
		StartGame();
		SetRun( level, score, false, 0, 0, 0 );

		ShowResults();

		Assert.Equal( rank, GlobalVars.GetVariable( "scoreRank" ) );
		Assert.Equal( rank, GlobalVars.GetVariable( level + "ScoreRank" ) );
	}

	[Theory]
	[InlineData( 3, true, true, true )]
	[InlineData( 1, true, false, false )]
	[InlineData( 0, false, false, false )]
	public void ResultsGrantTheAwardsWhoseThresholdsAreReached( int otherLevelsRank, bool award1, bool award2, bool award3 )
	{
		StartGame();
		for ( int i = 2; i <= 6; i++ )
		{
			// Levels 2 to 6 get otherLevelsRank, and lvl1's 250000 run adds rank 3 (see the table
			// test). So the value 3 gives all six levels rank 3 and grants awards 1 to 3, the
			// value 1 grants only award 1, and the value 0 grants none of them.
			GlobalVars.SetVariable( "lvl" + i + "ScoreRank", otherLevelsRank );
		}
		// The run adds 250000 and one of each collectible, giving totals of 2999999 score, 1999
		// sand dollars, 500 starfish and 50 pearls. Awards 7, 8, 9, 11, 12 and 13 are checked
		// against these sums, so changing any start value shifts which of them are reached.
		GlobalVars.SetVariable( "totalScore", 2749999 );
		GlobalVars.SetVariable( "totalSandDollars", 1998 );
		GlobalVars.SetVariable( "totalStarfish", 499 );
		GlobalVars.SetVariable( "totalPearls", 49 );
		SetRun( "lvl1", 250000, false, 1, 1, 1 );

		ShowResults();

		Assert.Equal( award1, GlobalVars.GetVariable( "AWARD_1Complete" ) );
		Assert.Equal( award2, GlobalVars.GetVariable( "AWARD_2Complete" ) );
		Assert.Equal( award3, GlobalVars.GetVariable( "AWARD_3Complete" ) );
		Assert.Equal( false, GlobalVars.GetVariable( "AWARD_7Complete" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_8Complete" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_9Complete" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_11Complete" ) );
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_12Complete" ) );
		Assert.Equal( false, GlobalVars.GetVariable( "AWARD_13Complete" ) );
		// gotAchievement is expected true in every row, since awards 8, 9, 11 and 12 are granted
		// even when the rank awards are not. A granted award is saved to PlayerPrefs as 1.
		Assert.Equal( true, GlobalVars.GetVariable( "gotAchievement" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "AWARD_9Complete" ) );
	}

	// ---- readouts ----

	[Fact]
	public void SpinningScoreCountsUpToTheVariableAndAgainWhenItChanges()
	{
		StartGame();
		GlobalVars.SetVariable( "score", 1000 );
		SpinningScoreDisplay display = Make( "Score", typeof( SpinningScoreDisplay ) ).GetComponent<SpinningScoreDisplay>();
		display.VariableName = "score";

		// The display counts toward the variable over time instead of jumping. After 26 frames it
		// is near half of 1000, and by 56 frames it shows exactly 1000 and has stopped playing.
		Host.Run( 26 );
		Assert.InRange( int.Parse( display.Text ), 490, 510 );
		Host.Run( 30 );
		Assert.Equal( "1000", display.Text );
		Assert.False( display.IsPlaying );

		// A new value restarts the count from the shown 1000, so 26 frames later it is about
		// halfway to 3000, near 2000.
		GlobalVars.SetVariable( "score", 3000 );
		Host.Run( 26 );
		Assert.InRange( int.Parse( display.Text ), 1980, 2020 );
		Host.Run( 30 );
		Assert.Equal( "3000", display.Text );
	}

	[Fact]
	public void GlobalVarLabelShowsPrefixValueAndSuffixTranslated()
	{
		StartGame();
		GlobalVars.SetVariable( "score", 1200 );
		GlobalVarLabel label = Make( "Label", typeof( GlobalVarLabel ) ).GetComponent<GlobalVarLabel>();
		label.VariableName = "score";
		label.Prefix = "GAME_TITLE";
		label.Suffix = "!";
		GlobalVarLabel missing = Make( "Missing", typeof( GlobalVarLabel ) ).GetComponent<GlobalVarLabel>();
		missing.VariableName = "noSuchVariable";

		// One step lets each label read its variable. Prefix is looked up as a translation key, so
		// GAME_TITLE renders as "Ocean Game", while the Suffix "!" appears unchanged. A variable
		// name the store lacks shows as "undefined".
		Host.Step();

		Assert.Equal( "Ocean Game1200!", label.Text );
		Assert.Equal( "undefined", missing.Text );
	}

	// ---- menus ----

	[Fact]
	public void AwardsPagingShowsTheArrowsThatLeadSomewhere()
	{
		StartGame();
		GameObject left = HiddenGUIObject( "Left" );
		GameObject right = Make( "Right", typeof( GUIObject ) );
		AwardsMenuButtonManager manager = Make( "Awards", typeof( AwardsMenuButtonManager ) ).GetComponent<AwardsMenuButtonManager>();
		manager.leftButton = left;
		manager.rightButton = right;
		// After the first step the left arrow is still hidden and the right one visible, as on the
		// first page.
		Host.Step();

		manager.NextPage();
		Assert.True( left.GetComponent<GUIObject>().Visible );
		Assert.True( right.GetComponent<GUIObject>().Visible );
		// The sequence fits three pages with paging held at both ends: two NextPage calls reach
		// the last page and hide the right arrow, and the third call changes nothing.
		manager.NextPage();
		manager.NextPage();
		Assert.False( right.GetComponent<GUIObject>().Visible );

		manager.PreviousPage();
		Assert.True( right.GetComponent<GUIObject>().Visible );
		Assert.True( left.GetComponent<GUIObject>().Visible );
		// Two PreviousPage calls from the last page reach the first page and hide the left arrow.
		// The third is held at the first page, so a single NextPage shows the left arrow again.
		manager.PreviousPage();
		Assert.False( left.GetComponent<GUIObject>().Visible );
		manager.PreviousPage();
		manager.NextPage();
		Assert.True( left.GetComponent<GUIObject>().Visible );
	}

	[Fact]
	public void BubbleMenuSlidesOpenAndClosedOnEachRelease()
	{
		StartGame();
		UICamera();
		GameObject item = Make( "Item", typeof( GUIObject ) );
		item.GetComponent<GUIObject>().Position = new Vector2( 100, 400 );
		GameObject bubble = ButtonAt( Make( "Bubble", typeof( BubbleMenuButtonController ) ), 200, 200 );
		bubble.GetComponent<BubbleMenuButtonController>().menuObjects = new GameObject[] { item };
		Host.Step();
		// One step of the closed menu moves the item's y from the 400 it was given to 135. Opening
		// slides it back to 400 within 20 frames, and closing returns it to 135.
		Assert.Equal( 135f, item.GetComponent<GUIObject>().Position.y );

		Click( bubble );
		Host.Run( 20 );
		// The bubble's ToggleButton records the open state.
		Assert.True( bubble.GetComponent<ToggleButton>().isActive );
		Assert.Equal( 400f, item.GetComponent<GUIObject>().Position.y, 3 );

		Click( bubble );
		Host.Run( 20 );
		Assert.Equal( 135f, item.GetComponent<GUIObject>().Position.y, 3 );
	}

	// ---- pause ----

	[Fact]
	public void PauseStopsTimeAndTweensButTheHudsAndResumeRestoresThem()
	{
		StartGame();
		UICamera();
		GameObject hud = Make( "HUD" );
		GameObject hudItem = Child( hud, "HudItem" );
		GameObject world = Make( "World" );
		// Both tweens ignore the time scale, so the world tween freezing while paused comes from
		// the pause trigger stopping tweens, not from Time.timeScale. The tween under the HUD
		// object is left running.
		iTween.MoveTo( hudItem, iTween.Hash( "position", new Vector3( 10, 0, 0 ), "time", 1f, "ignoretimescale", true ) );
		iTween.MoveTo( world, iTween.Hash( "position", new Vector3( 10, 0, 0 ), "time", 1f, "ignoretimescale", true ) );
		GameObject pause = ButtonAt( Make( "Pause", typeof( TogglePauseGUITrigger ) ), 200, 200 );
		pause.GetComponent<TogglePauseGUITrigger>().HUD = hud;
		Host.Step();

		Click( pause );
		// Positions are read right after the pause click, so the five paused frames are measured
		// against them.
		float worldX = world.transform.position.x;
		float hudX = hudItem.transform.position.x;
		Host.Run( 5 );

		Assert.Equal( 0f, Time.timeScale );
		Assert.Equal( true, GlobalVars.GetVariable( "isPaused" ) );
		// While paused the screen follows the system sleep setting; on resume it is kept awake
		// again.
		Assert.Equal( SleepTimeout.SystemSetting, Screen.sleepTimeout );
		Assert.Equal( worldX, world.transform.position.x );
		Assert.True( hudItem.transform.position.x > hudX );

		Click( pause );
		Host.Run( 5 );

		Assert.Equal( 1f, Time.timeScale );
		Assert.Equal( false, GlobalVars.GetVariable( "isPaused" ) );
		Assert.Equal( SleepTimeout.NeverSleep, Screen.sleepTimeout );
		// Resuming restarts the world tween, so it moves on from where it froze.
		Assert.True( world.transform.position.x > worldX );
	}

	[Fact]
	public void LeavingASceneWhosePauseWasNeverPressedKeepsTimeRunning()
	{
		StartGame();
		Make( "Pause", typeof( TogglePauseGUITrigger ) );
		Host.Step();

		// The trigger is only created, never clicked, so loading another level must leave
		// Time.timeScale at 1.
		Application.LoadLevel( "next" );
		Host.Run( 2 );

		Assert.Equal( 1f, Time.timeScale );
	}

	// ---- GUI triggers ----

	[Fact]
	public void AButtonPressHidesTheTargetsOfItsToggleVisibleTrigger()
	{
		StartGame();
		UICamera();
		GameObject panel = Make( "Panel", typeof( GUIObject ), typeof( MeshRenderer ) );
		GameObject button = ButtonAt( Make( "Close", typeof( ToggleVisibleGUITrigger ) ), 200, 200 );
		ToggleVisibleGUITrigger trigger = button.GetComponent<ToggleVisibleGUITrigger>();
		// With PRESS the trigger acts on the press step of Click. It hides the panel's GUIObject
		// and also disables its MeshRenderer.
		trigger.eventType = GUIEventType.PRESS;
		trigger.targets.Add( panel );
		Host.Step();

		Click( button );

		Assert.False( panel.GetComponent<GUIObject>().Visible );
		Assert.False( panel.renderer.enabled );
	}

	[Fact]
	public void TriggersDisableOtherTriggersAndSwapDepths()
	{
		StartGame();
		UICamera();
		GameObject panel = Make( "Panel", typeof( GUIObject ) );
		GameObject toggle = ButtonAt( Make( "Toggle", typeof( ToggleVisibleGUITrigger ) ), 200, 200 );
		toggle.GetComponent<ToggleVisibleGUITrigger>().targets.Add( panel );
		GameObject locker = ButtonAt( Make( "Locker", typeof( ToggleEnabledGUITrigger ), typeof( SwapDepthsGUITrigger ) ), 600, 200 );
		locker.GetComponent<ToggleEnabledGUITrigger>().targets = new GameObject[] { toggle };
		locker.GetComponent<ToggleEnabledGUITrigger>().enable = false;
		locker.GetComponent<SwapDepthsGUITrigger>().target = panel;
		locker.GetComponent<GUIObject>().Depth = 1;
		panel.GetComponent<GUIObject>().Depth = 5;
		Host.Step();

		// The locker is clicked first and disables the toggle trigger, so the toggle click after
		// it leaves the panel visible. The same locker click swaps its depth 1 with the panel's 5.
		Click( locker );
		Click( toggle );

		Assert.True( panel.GetComponent<GUIObject>().Visible );
		Assert.Equal( 5, locker.GetComponent<GUIObject>().Depth );
		Assert.Equal( 1, panel.GetComponent<GUIObject>().Depth );
	}

	[Fact]
	public void FlipSwapsTheButtonsTexturesAtTheMidpoint()
	{
		StartGame();
		UICamera();
		GameObject go = ButtonAt( Make( "Play", typeof( FlipGUIObject ), typeof( PlayTweenGUITrigger ) ), 200, 200 );
		go.GetComponent<Button>().upTexture = "play_up";
		FlipGUIObject flip = go.GetComponent<FlipGUIObject>();
		flip.m_name = "flip";
		flip.upTextureTo = "pause_up";
		go.GetComponent<PlayTweenGUITrigger>().tweenName = "flip";
		go.GetComponent<PlayTweenGUITrigger>().targets.Add( go );
		Host.Step();

		// The play tween named flip runs on the button itself. After 19 frames the old texture
		// still shows and the x scale has shrunk to at most 0.5. By frame 39 both Texture and
		// upTexture are the new one. By frame 59 the scale is back to 1 and the flip has stopped.
		Click( go );
		Host.Run( 19 );
		Assert.Equal( "play_up", go.GetComponent<Button>().Texture );
		Assert.InRange( go.GetComponent<GUIObject>().Scale.x, 0f, 0.5f );

		Host.Run( 20 );
		Assert.Equal( "pause_up", go.GetComponent<Button>().Texture );
		Assert.Equal( "pause_up", go.GetComponent<Button>().upTexture );
		Host.Run( 20 );
		Assert.Equal( 1f, go.GetComponent<GUIObject>().Scale.x );
		Assert.False( flip.IsPlaying );
	}

	// ---- fades ----

	[Fact]
	public void FadeControllerFadesOnWithGameTimeOrOnItsTrigger()
	{
		StartGame();
		GUITexture auto = FadeController( true, null ).gui;
		FadeGUIController onTrigger = FadeController( false, Make( "Player", typeof( BoxCollider ) ) );
		Host.Step();
		// The auto fade gains 0.02 alpha per step: 0.02 after the first step and 0.5 after 25
		// steps in all. The trigger controller stays plain white, not fading.
		Assert.Equal( 0.02f, auto.color.a, 3 );
		Assert.Equal( Color.white, onTrigger.gui.color );

		Host.Run( 24 );
		Assert.Equal( 0.5f, auto.color.a, 3 );
		// With the time scale at 0 the fade holds at 0.5, so it follows game time. The 30 later
		// steps at normal speed take it past full, and it stops at 1.
		Time.timeScale = 0f;
		Host.Run( 25 );
		Assert.Equal( 0.5f, auto.color.a, 3 );
		Time.timeScale = 1f;
		Host.Run( 30 );
		Assert.Equal( 1f, auto.color.a );

		// A collider other than triggerObject's leaves the fade alone. Only the trigger object's
		// own collider starts it, and alpha drops from 1 to 0.2 within ten steps.
		onTrigger.gameObject.SendMessage( "OnTriggerEnter", Make( "Other", typeof( BoxCollider ) ).collider );
		Host.Run( 10 );
		Assert.Equal( 1f, onTrigger.gui.color.a );
		onTrigger.gameObject.SendMessage( "OnTriggerEnter", onTrigger.triggerObject.collider );
		Host.Run( 10 );
		Assert.Equal( 0.2f, onTrigger.gui.color.a, 3 );
	}

	[Fact]
	public void FadeIgnoringTimeScaleRunsWhileTimeStandsStill()
	{
		StartGame();
		GUITexture texture = Make( "Fade", typeof( GUITexture ) ).GetComponent<GUITexture>();
		// FadeGUI is created with new rather than added as a component, so nothing drives it
		// except the test's own Update call after each step.
		FadeGUI fader = new FadeGUI();
		fader.StartFade( texture, Color.black, 1f, FadeGUI.FadeType.FADE_OFF, true );
		// Time stands still, yet 25 steps of the 1-second FADE_OFF are expected to bring alpha to
		// 0.5, because the last argument true makes the fade ignore the time scale. Red stays 0
		// since the fade colour is black.
		Time.timeScale = 0f;

		for ( int i = 0; i < 25; i++ )
		{
			Host.Step();
			fader.Update();
		}

		Assert.Equal( 0.5f, texture.color.a, 3 );
		Assert.Equal( 0f, texture.color.r );
	}

	// ---- legacy placement ----

	[Theory]
	[InlineData( typeof( ButtonOld ), Sprite.PositionUnitTypes.PERCENT, 50f, 50f, GUIObject.HorizontalAlignmentTypes.LEFT, GUIObject.VerticalAlignmentTypes.BOTTOM, 1920, 910f, 515f )]
	[InlineData( typeof( ButtonOld ), Sprite.PositionUnitTypes.PERCENT, 50f, 50f, GUIObject.HorizontalAlignmentTypes.LEFT, GUIObject.VerticalAlignmentTypes.BOTTOM, 960, 455f, 257.5f )]
	[InlineData( typeof( ButtonOld ), Sprite.PositionUnitTypes.PIXELS, 100f, 200f, GUIObject.HorizontalAlignmentTypes.RIGHT, GUIObject.VerticalAlignmentTypes.TOP, 1920, 1770f, 855f )]
	[InlineData( typeof( AnimatedSpriteOld ), Sprite.PositionUnitTypes.PIXELS, 100f, -200f, GUIObject.HorizontalAlignmentTypes.CENTER, GUIObject.VerticalAlignmentTypes.MIDDLE, 960, 505f, 157.5f )]
	public void LegacyGUIPlacesByUnitsAlignmentAndScreenScale( Type type, Sprite.PositionUnitTypes units, float x, float y, GUIObject.HorizontalAlignmentTypes horizontal, GUIObject.VerticalAlignmentTypes vertical, int screenWidth, float expectedX, float expectedY )
	{
		StartGame();
		UICamera();
		GUIObject gui = (GUIObject)Make( "Legacy", type ).GetComponent( type );
		gui.PositionUnits = units;
		gui.Position = new Vector2( x, y );
		gui.HorizontalAlignment = horizontal;
		gui.VerticalAlignment = vertical;
		gui.Width = 100;
		gui.Height = 50;
		// Height keeps 16:9 (1920→1080, 960→540), and sizes and pixel offsets scale by width/1920.
		// PERCENT 50% of 1920x1080 is (960, 540); less half the 100x50 size, that gives (910,
		// 515). At 960 wide the scale is 0.5, so (480, 270) less (25, 12.5) gives (455, 257.5).
		// PIXELS RIGHT/TOP at 1920 gives 1920-100-50 = 1770 and 1080-200-25 = 855. CENTER/MIDDLE
		// at 960 gives 480+50-25 = 505 and 270-100-12.5 = 157.5.
		Host.ScreenWidth = screenWidth;
		Host.ScreenHeight = screenWidth * 9 / 16;
		try
		{
			Host.Step();

			Assert.Equal( new Vector2( expectedX, expectedY ), gui.ActualPosition );
		}
		finally
		{
			// The finally block puts the host back to 1920x1080, so later tests are not placed on
			// the changed screen.
			Host.ScreenWidth = 1920;
			Host.ScreenHeight = 1080;
		}
	}

	// ---- scene pieces ----

	private static void SetRun( string level, int score, bool gotCap, int pearls, int sandDollars, int starfish )
	{
		// Writes one finished run as the results controller reads it. newHighScore is cleared so
		// each call starts without a stale record flag. showResults is set true, and the
		// controller clears it after processing, as the first test checks.
		GlobalVars.SetVariable( "currentLevel", level );
		GlobalVars.SetVariable( "score", score );
		GlobalVars.SetVariable( "gotCokeCap", gotCap );
		GlobalVars.SetVariable( "pearlCount", pearls );
		GlobalVars.SetVariable( "sandDollarCount", sandDollars );
		GlobalVars.SetVariable( "starfishCount", starfish );
		GlobalVars.SetVariable( "newHighScore", false );
		GlobalVars.SetVariable( "showResults", true );
	}

	/// <summary>The results scene's controller, started with the shared and level 1/2 objects.</summary>
	private static void ShowResults( GameObject shared = null, GameObject level1 = null, GameObject level2 = null )
	{
		ShowResultsController results = Make( "Results", typeof( ShowResultsController ) ).GetComponent<ShowResultsController>();
		// Each list holds one object, or null when the caller passes none, as the ranking and
		// award tests do.
		results.sharedObjects = new GameObject[] { shared };
		results.level1Objects = new GameObject[] { level1 };
		results.level2Objects = new GameObject[] { level2 };
		Host.Step();
	}

	private static GameObject HiddenGUIObject( string name )
	{
		GameObject go = Make( name, typeof( GUIObject ) );
		// m_visible is set directly so the object starts hidden, letting the tests see which
		// objects the results controller turns visible.
		go.GetComponent<GUIObject>().m_visible = false;
		return go;
	}

	private static void UICamera()
	{
		// Every test here that clicks a Button or checks legacy placement creates this camera
		// first.
		Make( "UICamera", typeof( Camera ) );
	}

	/// <summary>Gives go a 100x100 pixel button centred at (x, y).</summary>
	private static GameObject ButtonAt( GameObject go, float x, float y )
	{
		// Reuses a Button already on the object and adds one only when none is there, so a second
		// Button is never added.
		Button button = go.GetComponent<Button>();
		if ( button == null )
		{
			button = go.AddComponent<Button>();
		}
		button.Position = new Vector2( x, y );
		button.Width = 100;
		button.Height = 100;
		return go;
	}

	/// <summary>Presses and lets go of the mouse over the button's centre.</summary>
	private static void Click( GameObject button )
	{
		// A click takes three steps: press at the Button's Position, release on the next step,
		// then move the mouse to (-100, -100), off screen, so the pointer is away from every
		// button before the test continues.
		Host.MousePosition = button.GetComponent<Button>().Position;
		Host.SetMouseButton( 0, true );
		Host.Step();
		Host.SetMouseButton( 0, false );
		Host.Step();
		Host.MousePosition = new Vector3( -100, -100, 0 );
		Host.Step();
	}

	private static FadeGUIController FadeController( bool autoFade, GameObject triggerObject )
	{
		// The GUITexture and the controller sit on one object, and gui is pointed at that
		// GUITexture. triggerObject is null for an auto fade.
		GameObject go = Make( "Fade", typeof( GUITexture ) );
		FadeGUIController fade = go.AddComponent<FadeGUIController>();
		fade.gui = go.GetComponent<GUITexture>();
		fade.autoFade = autoFade;
		fade.triggerObject = triggerObject;
		return fade;
	}
}
