/*
 * Runs the whole program for 600 frames with console output captured, then reads the pickup lines
 * from the log. There must be exactly five, each raising the score, and the last score reached
 * must equal the saved lvl1HighScore and totalScore. The results scene must be loaded and
 * lvl1Complete set.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TheStartPlaysALevelWhoseScoreRisesWithEachPickupAndSavesTheResults()
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut( log );
		try
		{
			Program.Run( 600 );
		}
		finally
		{
			// Console output is restored in finally, so a failing run does not leave later tests
			// writing into the captured log.
			Console.SetOut( console );
		}

		// Each match captures the score before and after one pickup.
		MatchCollection pickups = Regex.Matches( log.ToString(), @"the player meets a \w+ at x \d+: score (\d+) -> (\d+)," );
		Assert.Equal( 5, pickups.Count );
		foreach ( Match pickup in pickups )
		{
			Assert.True( int.Parse( pickup.Groups[2].Value ) > int.Parse( pickup.Groups[1].Value ), pickup.Value );
		}
		int score = int.Parse( pickups[pickups.Count - 1].Groups[2].Value );

		Assert.Equal( "results", Application.loadedLevelName );
		Assert.Equal( score, PlayerPrefs.GetInt( "lvl1HighScore" ) );
		Assert.Equal( score, PlayerPrefs.GetInt( "totalScore" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "lvl1Complete" ) );
	}
}
