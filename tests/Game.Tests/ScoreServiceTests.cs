using System;
using UnityEngine;
using Xunit;

/// <summary>ScoreRequester against the stand-in score server, in-process on a free local port.</summary>
public class ScoreServiceTests : GameTest, IDisposable
{
	private ScoreServer server;

	public ScoreServiceTests()
	{
		SocialTests.NewAndroidProgram();
		server = SocialTests.StartServer();
		StartGame();
		// The platform the program makes on Android: a new player is created with its names.
		SocialTests.StartFacebook();
		SocialTests.WaitUntil( () => IPCountry.Country == "US" );
	}

	public new void Dispose()
	{
		server.Dispose();
		Environment.SetEnvironmentVariable( "UNITY_WWW_HOST", null );
		Environment.SetEnvironmentVariable( "IPCOUNTRY_URL", null );
		IPCountry.Country = "XX";
		base.Dispose();
	}

	[Fact]
	public void AFirstScoreCreatesThePlayerThenOnlyAHigherScoreIsPosted()
	{
		ScoreRequester.PostUserScore( "1001", 2, 5000 );
		WaitForReplies();
		Assert.True( server.HasPlayer( "1001-US" ) );
		Assert.Equal( new int[] { 5000 }, server.Scores( "1001-US", 2 ) );

		ScoreRequester.PostUserScore( "1001", 2, 3000 );
		WaitForReplies();
		ScoreRequester.PostUserScore( "1001", 2, 5000 );
		WaitForReplies();
		Assert.Equal( new int[] { 5000 }, server.Scores( "1001-US", 2 ) );

		ScoreRequester.PostUserScore( "1001", 2, 8000 );
		WaitForReplies();
		Assert.Equal( new int[] { 5000, 8000 }, server.Scores( "1001-US", 2 ) );
		Assert.Equal( 8000, server.BestScore( "1001-US", 2 ) );
	}

	[Fact]
	public void APostWhileOneIsWaitingIsRefused()
	{
		ScoreRequester.PostUserScore( "1002", 4, 7000 );
		ScoreRequester.PostUserScore( "1002", 4, 9000 );
		ScoreRequester.PostUserScore( "1003", 4, 9000 );
		WaitForReplies();

		Assert.Equal( new int[] { 7000 }, server.Scores( "1002-US", 4 ) );
		Assert.False( server.HasPlayer( "1003-US" ) );
	}

	private static void WaitForReplies()
	{
		SocialTests.WaitUntil( () => !(bool)SocialTests.WaitingField.GetValue( null ) );
	}
}
