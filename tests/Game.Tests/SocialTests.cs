/*
 * Drives the Facebook and Twitter platforms through their Android plugin classes. Each test
 * completes or fails logins, graph requests, dialogs and update requests by hand, then checks the
 * captions, GlobalVars flags and awards that follow. The file also holds shared setup used by
 * ScoreServiceTests. NewAndroidProgram resets the plugins, both platform singletons and
 * ScoreRequester's isWaiting flag. StartServer starts a ScoreServer on a free loopback port and
 * points the game's web and country requests at it. StartFacebook and StartTwitter add a
 * controller, run one frame so its Start makes the platform, and return the singleton. WaitUntil
 * steps frames with short sleeps so the server thread can answer between them.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Prime31;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest, IDisposable
{
	/// <summary>
	/// StartGame is left to each test, because some tests change Host.Platform before calling it.
	/// </summary>
	public SocialTests()
	{
		NewAndroidProgram();
	}

	public new void Dispose()
	{
		Environment.SetEnvironmentVariable( "UNITY_WWW_HOST", null );
		Environment.SetEnvironmentVariable( "IPCOUNTRY_URL", null );
		IPCountry.Country = "XX";
		base.Dispose();
	}

	/// <summary>An Android device, with no sign-in, no platform made yet and no score request waiting.</summary>
	internal static void NewAndroidProgram()
	{
		Host.Platform = RuntimePlatform.Android;
		FacebookAndroid.Clear();
		TwitterAndroid.Clear();
		// Instance is a static property, cleared through reflection so the next controller makes a
		// new platform instead of reusing the previous test's.
		typeof( FacebookPlatform ).GetProperty( "Instance" ).SetValue( null, null );
		typeof( TwitterPlatform ).GetProperty( "Instance" ).SetValue( null, null );
		// Clearing the private flag lets a new score post go through even if an earlier test left
		// one waiting.
		WaitingField.SetValue( null, false );
	}

	/// <summary>ScoreRequester's lock against a second request.</summary>
	internal static readonly FieldInfo WaitingField = typeof( ScoreRequester ).GetField( "isWaiting", BindingFlags.NonPublic | BindingFlags.Static );

	// ---- Facebook ----

	[Fact]
	public void FacebookScorePostLogsInFetchesTheUserAndOnAPostIdGrantsTheAwardAndSubmitsTheScore()
	{
		using ( ScoreServer server = StartServer() )
		{
			StartGame();
			FacebookPlatform facebook = StartFacebook();
			GlobalVars.SetVariable( "lvl1HighScore", 120000 );
			WaitUntil( () => IPCountry.Country == "US" );

			// With no sign-in yet, the post requests these two permissions and waits. Each later
			// step runs only when the test completes the one before it.
			facebook.PostLevelScore( "lvl1" );
			Assert.Equal( new string[] { "publish_actions", "user_games_activity" }, FacebookAndroid.LastRequestedPermissions );
			Assert.True( FacebookAndroid.CompleteLogin() );
			Assert.Equal( true, GlobalVars.GetVariable( "fbLoggedIn" ) );
			Assert.Equal( "me", Facebook.instance.LastGraphPath );
			// The "me" reply supplies id 1001 and the first name that ends up in fbName.
			Assert.True( Facebook.instance.CompleteRequest( User() ) );

			Assert.Equal( "Ann", GlobalVars.GetVariable( "fbName" ) );
			Assert.Equal( "Ocean Game", FacebookAndroid.LastDialogLinkName );
			Assert.Equal( "New high score of 120000 on Level 1!", FacebookAndroid.LastDialogCaption );

			// A success URL carrying a post_id grants AWARD_4 and starts the score submission,
			// which the server stores under the id plus "-US".
			Assert.True( FacebookAndroid.CompleteDialog( "fbconnect://success/?post_id=1001_77" ) );
			Assert.Equal( true, GlobalVars.GetVariable( "AWARD_4Complete" ) );
			// The submission goes over HTTP, so frames are stepped until the server records 120000
			// for level 1.
			WaitUntil( () => server.BestScore( "1001-US", 1 ) == 120000 );
			Assert.True( server.HasPlayer( "1001-US" ) );
		}
	}

	[Fact]
	public void FacebookResultsPostShareTheRunOrTheRecordAndOnlyAPostIdGrantsTheAward()
	{
		StartGame();
		FacebookPlatform facebook = StartFacebook();
		GlobalVars.SetVariable( "currentLevel", "lvl2" );
		GlobalVars.SetVariable( "score", 5000 );
		GlobalVars.SetVariable( "newHighScore", false );

		// With newHighScore false, the caption is built from "score" and currentLevel.
		facebook.PostLevelResults();
		FacebookAndroid.CompleteLogin();
		Facebook.instance.CompleteRequest( User() );

		Assert.Equal( "I scored 5000 on Level 2.", FacebookAndroid.LastDialogCaption );
		// lvl2ScorePosted is already set here, before the dialog completes.
		Assert.Equal( true, GlobalVars.GetVariable( "lvl2ScorePosted" ) );
		// A success URL without a post_id grants no award.
		FacebookAndroid.CompleteDialog( "fbconnect://success" );
		Assert.Equal( false, GlobalVars.GetVariable( "AWARD_4Complete" ) );

		// Signed in and known now: a record is shared at once.
		GlobalVars.SetVariable( "newHighScore", true );
		GlobalVars.SetVariable( "lvl2HighScore", 7000 );
		facebook.PostLevelResults();
		Assert.Equal( "New high score of 7000 on Level 2!", FacebookAndroid.LastDialogCaption );
		// Already signed in with the user fetched, this post opens its dialog at once, with no
		// login or graph request left pending.
		Assert.Equal( 0, Facebook.instance.PendingRequestCount );
	}

	[Fact]
	public void EachFacebookSignInActsOnceForItsOwnPostAndALogoutForgetsTheUser()
	{
		using ( ScoreServer server = StartServer() )
		{
			StartGame();
			FacebookPlatform facebook = StartFacebook();
			GlobalVars.SetVariable( "currentLevel", "lvl2" );
			GlobalVars.SetVariable( "newHighScore", false );
			GlobalVars.SetVariable( "lvl1HighScore", 120000 );
			WaitUntil( () => IPCountry.Country == "US" );

			// A cancelled sign-in: the next one does not run its share.
			facebook.PostLevelResults();
			// The results post's sign-in fails here. The later successful login must then run only
			// the score post's follow-up, which the false lvl2ScorePosted below shows.
			Assert.True( FacebookAndroid.FailLogin( "cancelled" ) );
			facebook.PostLevelScore( "lvl1" );
			FacebookAndroid.CompleteLogin();
			// Only one graph request is pending, so the cancelled share queued nothing of its own.
			Assert.Equal( 1, Facebook.instance.PendingRequestCount );
			Facebook.instance.CompleteRequest( User() );
			Assert.Equal( false, GlobalVars.GetVariable( "lvl2ScorePosted" ) );
			FacebookAndroid.CompleteDialog( "fbconnect://success" );

			// After a logout another player signs in: the post fetches them and the score is theirs.
			facebook.Logout();
			facebook.PostLevelScore( "lvl1" );
			FacebookAndroid.CompleteLogin();
			Assert.Equal( 1, Facebook.instance.PendingRequestCount );
			Hashtable other = User();
			// With a different id, the score must land under 2002-US and no player 1001-US may
			// exist, so the previous user was not reused.
			other["id"] = "2002";
			Facebook.instance.CompleteRequest( other );
			Assert.True( FacebookAndroid.CompleteDialog( "fbconnect://success/?post_id=2002_5" ) );
			WaitUntil( () => server.BestScore( "2002-US", 1 ) == 120000 );
			Assert.False( server.HasPlayer( "1001-US" ) );
		}
	}

	[Fact]
	public void FacebookAwardPostWaitsForTheLoginThenPostsTheLocalizedText()
	{
		StartGame();
		FacebookPlatform facebook = StartFacebook();

		facebook.PostAchievement( "icon.png", "Starfish" );
		// Nothing is posted before sign-in completes. The login itself then sends the message,
		// with no graph request completed in between.
		Assert.Null( Facebook.instance.LastPostedMessage );
		FacebookAndroid.CompleteLogin();

		Assert.Equal( "I just earned the Starfish award!", Facebook.instance.LastPostedMessage );
	}

	[Fact]
	public void FacebookControllerMakesNoPlatformOffAndroid()
	{
		// Off Android, the controller makes no platform and is gone after its first frame.
		Host.Platform = RuntimePlatform.WindowsPlayer;
		StartGame();
		GameObject go = Make( "Facebook", typeof( FacebookController ) );
		go.GetComponent<FacebookController>().PlatformManager = new GameObject( "FacebookManager" );
		Host.Step();

		Assert.Null( FacebookPlatform.Instance );
		Assert.Null( go.GetComponent<FacebookController>() );
	}

	// ---- Twitter ----

	[Theory]
	[InlineData( false )]
	[InlineData( true )]
	public void TwitterScorePostOpensTheLoginSendsTheTextOnceSignedInAndGrantsTheAwardWhenSent( bool results )
	{
		StartGame();
		TwitterPlatform twitter = StartTwitter();
		GlobalVars.SetVariable( "lvl3HighScore", 250000 );
		GlobalVars.SetVariable( "currentLevel", "lvl3" );
		GlobalVars.SetVariable( "newHighScore", true );

		// Both calls give the same text: the level score post, and the results post with
		// newHighScore true.
		if ( results )
		{
			twitter.PostLevelResults();
		}
		else
		{
			twitter.PostLevelScore( "lvl3" );
		}
		// The login is open and nothing is sent until CompleteLogin.
		Assert.True( TwitterAndroid.IsLoginPending );
		Assert.Null( TwitterAndroid.LastPostedUpdate );
		TwitterAndroid.CompleteLogin( "ann" );
		Assert.Equal( "New high score: 250000 on Level 3!", TwitterAndroid.LastPostedUpdate );
		Assert.Equal( false, GlobalVars.GetVariable( "AWARD_5Complete" ) );

		// The award is granted only when the update request completes, not when it is sent.
		TwitterAndroid.CompleteRequest( null );
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_5Complete" ) );
	}

	[Fact]
	public void TwitterResultsAndAwardPostsUseTheirTextsAndOnlyAResultsPostGrantsTheAward()
	{
		StartGame();
		TwitterPlatform twitter = StartTwitter();
		GlobalVars.SetVariable( "currentLevel", "lvl2" );
		GlobalVars.SetVariable( "score", 5000 );
		GlobalVars.SetVariable( "newHighScore", false );

		// An award post has its own text and grants no award, even when its request completes.
		twitter.PostAchievement( "icon.png", "Starfish" );
		TwitterAndroid.CompleteLogin( "ann" );
		Assert.Equal( "Earned the Starfish award!", TwitterAndroid.LastPostedUpdate );
		TwitterAndroid.CompleteRequest( null );
		Assert.Equal( false, GlobalVars.GetVariable( "AWARD_5Complete" ) );

		twitter.PostLevelResults();
		Assert.Equal( "Scored 5000 on Level 2.", TwitterAndroid.LastPostedUpdate );
		// A failed results request grants nothing either.
		TwitterAndroid.FailRequest( "offline" );
		Assert.Equal( false, GlobalVars.GetVariable( "AWARD_5Complete" ) );

		GlobalVars.SetVariable( "newHighScore", true );
		GlobalVars.SetVariable( "lvl2HighScore", 7000 );
		twitter.PostLevelResults();
		Assert.Equal( "New high score: 7000 on Level 2!", TwitterAndroid.LastPostedUpdate );
		// A completed results post with a new high score grants AWARD_5.
		TwitterAndroid.CompleteRequest( null );
		Assert.Equal( true, GlobalVars.GetVariable( "AWARD_5Complete" ) );
	}

	// ---- scene pieces ----

	/// <summary>The scene's FacebookController with its platform manager prefab, after its Start.</summary>
	internal static FacebookPlatform StartFacebook()
	{
		// On Start the controller instantiates PlatformManager, so after one frame the "(Clone)"
		// copy must exist and fbLoggedIn must be false.
		GameObject go = Make( "Facebook", typeof( FacebookController ) );
		go.GetComponent<FacebookController>().PlatformManager = new GameObject( "FacebookManager" );
		Host.Step();
		Assert.NotNull( GameObject.Find( "FacebookManager(Clone)" ) );
		Assert.Equal( false, GlobalVars.GetVariable( "fbLoggedIn" ) );
		return FacebookPlatform.Instance;
	}

	private static TwitterPlatform StartTwitter()
	{
		GameObject go = Make( "Twitter", typeof( TwitterController ) );
		go.GetComponent<TwitterController>().PlatformManager = new GameObject( "TwitterManager" );
		Host.Step();
		Assert.NotNull( GameObject.Find( "TwitterManager(Clone)" ) );
		return TwitterPlatform.Instance;
	}

	/// <summary>The graph reply for "me".</summary>
	private static Hashtable User()
	{
		// Only the id and the two name fields are supplied; tests change the id to sign in as
		// another user.
		Hashtable user = new Hashtable();
		user["id"] = "1001";
		user["first_name"] = "Ann";
		user["last_name"] = "Lee";
		return user;
	}

	/// <summary>The stand-in score server on a free local port, with the game's web requests pointed at it.</summary>
	internal static ScoreServer StartServer()
	{
		// The country lookup goes to the same server's /country path. "US" is passed to Start, and
		// that is the value callers then wait for IPCountry to report.
		int port = FreePort();
		Environment.SetEnvironmentVariable( "UNITY_WWW_HOST", "http://127.0.0.1:" + port );
		Environment.SetEnvironmentVariable( "IPCOUNTRY_URL", "http://127.0.0.1:" + port + "/country" );
		IPCountry.Country = "XX";
		return ScoreServer.Start( port, CipherKey, "US" );
	}

	/// <summary>
	/// CIPHER_KEY is a private constant, so its value is read through reflection with
	/// GetRawConstantValue.
	/// </summary>
	internal static readonly string CipherKey = (string)typeof( ScoreRequester ).GetField( "CIPHER_KEY", BindingFlags.NonPublic | BindingFlags.Static ).GetRawConstantValue();

	internal static int FreePort()
	{
		// Binding port 0 lets the operating system choose an unused port. The probe is stopped
		// before returning so the caller can bind that port.
		TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
		probe.Start();
		int port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
		probe.Stop();
		return port;
	}

	/// <summary>Steps frames until done holds, waiting briefly between them for the local server.</summary>
	internal static void WaitUntil( Func<bool> done )
	{
		// Up to 500 frames with 10 ms sleeps, roughly five seconds, before the final assert fails
		// the test. done is checked once more after the loop.
		for ( int i = 0; i < 500 && !done(); i++ )
		{
			Host.Step();
			Thread.Sleep( 10 );
		}
		Assert.True( done() );
	}
}
