/*
 * Checks ScoreRequester's score posting over HTTP against a ScoreServer on a loopback port, plus
 * one round trip through Crypto. The constructor resets the Android program, starts the server
 * (which also points the country lookup at it) and starts the game and the Facebook platform. It
 * then steps frames until IPCountry reports "US". Each test posts, then WaitForReplies steps
 * frames until ScoreRequester's private isWaiting flag, read by reflection, is false again.
 * Dispose closes the server and any refusing listener, clears both environment variables and
 * resets the country before the base cleanup.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>ScoreRequester against the stand-in score server, in-process on a free local port.</summary>
public class ScoreServiceTests : GameTest, IDisposable
{
	private ScoreServer server;
	/// <summary>
	/// Set only by Refusing and null otherwise, which is why Dispose closes it with the
	/// null-conditional.
	/// </summary>
	private HttpListener refusing;

	public ScoreServiceTests()
	{
		SocialTests.NewAndroidProgram();
		server = SocialTests.StartServer();
		StartGame();
		// The platform the program makes on Android: a new player is created with its names.
		SocialTests.StartFacebook();
		// The player keys asserted below end in "-US", so the country lookup must have finished
		// before any post is made.
		SocialTests.WaitUntil( () => IPCountry.Country == "US" );
	}

	public new void Dispose()
	{
		server.Dispose();
		refusing?.Close();
		Environment.SetEnvironmentVariable( "UNITY_WWW_HOST", null );
		Environment.SetEnvironmentVariable( "IPCOUNTRY_URL", null );
		// "XX" is the value StartServer sets, so the next test starts with the country unresolved.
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

		// A lower score and an equal score add nothing: the server still holds the single 5000 for
		// this player and level.
		ScoreRequester.PostUserScore( "1001", 2, 3000 );
		WaitForReplies();
		ScoreRequester.PostUserScore( "1001", 2, 5000 );
		WaitForReplies();
		Assert.Equal( new int[] { 5000 }, server.Scores( "1001-US", 2 ) );

		// 8000 beats 5000, so it is appended after it. Scores lists the accepted posts in the
		// order asserted, and BestScore gives the highest of them.
		ScoreRequester.PostUserScore( "1001", 2, 8000 );
		WaitForReplies();
		Assert.Equal( new int[] { 5000, 8000 }, server.Scores( "1001-US", 2 ) );
		Assert.Equal( 8000, server.BestScore( "1001-US", 2 ) );
	}

	[Fact]
	public void APostWhileOneIsWaitingIsRefused()
	{
		// Three posts in a row with no frame stepped between them. Only the first is sent, because
		// the other two arrive while isWaiting is still set, whatever their user id.
		ScoreRequester.PostUserScore( "1002", 4, 7000 );
		ScoreRequester.PostUserScore( "1002", 4, 9000 );
		ScoreRequester.PostUserScore( "1003", 4, 9000 );
		WaitForReplies();

		Assert.Equal( new int[] { 7000 }, server.Scores( "1002-US", 4 ) );
		Assert.False( server.HasPlayer( "1003-US" ) );
	}

	[Theory]
	[InlineData( "The API key is broken", null, 1 )]
	[InlineData( "Player username is invalid", "Username already exists", 2 )]
	public void ALookupOrPlayerCreationTheServiceRefusesEndsTheSubmission( string lookupError, string createError, int calls )
	{
		// In the first case the lookup refusal ends the submission after one call. In the second,
		// the lookup's error is followed by a createPlayer call, whose refusal ends it after two
		// calls.
		ConcurrentQueue<string> called = Refusing( lookupError, createError );
		ScoreRequester.PostUserScore( "1004", 1, 900 );
		WaitForReplies();
		// The extra frames show that no retry is queued: the count must still equal calls
		// afterwards.
		Host.Run( 5 );
		Assert.Equal( calls, called.Count );

		// This second post can only go through if the refusal released isWaiting. It repeats the
		// same calls, so the count doubles.
		ScoreRequester.PostUserScore( "1004", 1, 900 );
		WaitForReplies();
		Assert.Equal( 2 * calls, called.Count );
	}

	[Fact]
	public void AHashedKeyEncryptsAndDecrypts()
	{
		Assert.Equal( "score=900", Crypto.Decrypt( Crypto.Encrypt( "score=900", "any key", true ), "any key", true ) );
	}

	/// <summary>A score service that refuses, with the game's requests pointed at it: each lookup answers lookupError, each
	/// player creation createError. Returns the paths called.</summary>
	private ConcurrentQueue<string> Refusing( string lookupError, string createError )
	{
		int port = SocialTests.FreePort();
		refusing = new HttpListener();
		refusing.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
		refusing.Start();
		Environment.SetEnvironmentVariable( "UNITY_WWW_HOST", "http://127.0.0.1:" + port );
		ConcurrentQueue<string> called = new ConcurrentQueue<string>();
		// The thread captures a local copy, so it keeps this listener even if the field is
		// assigned again later.
		HttpListener listener = refusing;
		new Thread( () =>
		{
			try
			{
				while ( true )
				{
					// GetContext blocks until a request comes in. Closing the listener in Dispose
					// makes it throw, and the catch below treats that as the end of the loop.
					HttpListenerContext context = listener.GetContext();
					string path = context.Request.Url.AbsolutePath;
					called.Enqueue( path );
					// Every path other than /api/createPlayer is answered as a lookup.
					string error = path == "/api/createPlayer" ? createError : lookupError;
					// The reply is encrypted with the key ScoreRequester holds in CIPHER_KEY, so
					// the game can read it as a service reply.
					byte[] body = Encoding.UTF8.GetBytes( Crypto.Encrypt( "{\"error\":\"" + error + "\"}", SocialTests.CipherKey, false ) );
					context.Response.OutputStream.Write( body, 0, body.Length );
					context.Response.Close();
				}
			}
			catch ( Exception )
			{
				// closed
			}
		} ) { IsBackground = true }.Start();
		return called;
	}

	private static void WaitForReplies()
	{
		// WaitUntil fails the test if the flag has not cleared after 500 frames.
		SocialTests.WaitUntil( () => !(bool)SocialTests.WaitingField.GetValue( null ) );
	}
}
