using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the engine's part for one run of the game: loads the first scene, changes to the first level as the level select
/// would, steps frames with jump and dive presses, sends the trigger messages of the player's contacts with the collectables,
/// and prints what the game's scripts did, through the level's bonus stream to the results.
/// </summary>
public static class Program
{
	/// <summary>Frames the stream's player rides before it hits a barrier.</summary>
	const int BonusFrames = 50;

	/// <summary>The values the results save, read back from PlayerPrefs.</summary>
	static readonly string[] Saved = { "lvl1HighScore", "lvl1ScoreRank", "lvl1Complete", "lvl1PearlScore", "lvl1SandDollarScore",
		"totalScore", "totalPearls", "totalSandDollars" };

	/// <summary>Usage: example [frames] — the frames the run may take at most (default 600).</summary>
	public static void Main( string[] args )
	{
		Run( args.Length > 0 ? int.Parse( args[0] ) : 600 );
	}

	/// <summary>One run, from the first scene to the results (or the frame limit); returns the frames stepped.</summary>
	public static int Run( int frames )
	{
		Scenes.FirstScene( "main" );
		Print( "scene loaded: " + Application.loadedLevelName + " (AppConfigManager loaded lvl1HighScore " + GlobalVars.GetVariable( "lvl1HighScore" )
			+ ", totalScore " + GlobalVars.GetVariable( "totalScore" ) + ")" );
		Host.Step();

		// The level select's choice: the first level, through the loading scene.
		Scene.ChangeScene( "level1" );
		string shown = Application.loadedLevelName;
		int sceneFrame = 0;
		int resultsFrame = 0;
		Vector3 last = Vector3.zero;
		HashSet<Collider> touching = new HashSet<Collider>();
		int frame = 0;
		for ( ; frame < frames && resultsFrame < 5; frame++ )
		{
			string press = shown == "level1" ? Press( sceneFrame ) : null;
			if ( shown == "bonus_1" && sceneFrame == BonusFrames )
			{
				// Nothing in the scripts sends the stream player's OnDeath (a barrier's contact): the host sends it in its place.
				GameObject.Find( "Player" ).SendMessage( "OnDeath" );
				Print( "frame " + frame + ": the stream's player hits a barrier (OnDeath): showResults " + GlobalVars.GetVariable( "showResults" ) );
			}
			Host.Step();
			sceneFrame++;

			if ( Application.loadedLevelName != shown )
			{
				shown = Application.loadedLevelName;
				sceneFrame = 0;
				Print( "scene loaded: " + shown + " (currentLevel '" + GlobalVars.GetVariable( "currentLevel" ) + "', " + Counts() + ")" );
				GameObject player = GameObject.Find( "Player" );
				last = player != null ? player.transform.position : Vector3.zero;
				touching.Clear();
			}
			else if ( shown == "level1" )
			{
				if ( press != null )
				{
					SideScrollPlayerController player = GameObject.Find( "Player" ).GetComponent<SideScrollPlayerController>();
					Print( "frame " + frame + ": " + press + " pressed: the player is " + player.state + " at " + player.transform.position );
				}
				last = Contacts( frame, last, touching );
			}
			else if ( shown == "results" )
			{
				resultsFrame++;
			}
		}

		Print( "results: score " + GlobalVars.GetVariable( "score" ) + ", rank " + GlobalVars.GetVariable( "scoreRank" ) + ", new high score "
			+ GlobalVars.GetVariable( "newHighScore" ) + ", lvl1 high score " + GlobalVars.GetVariable( "lvl1HighScore" ) + ", lvl1 best rank "
			+ GlobalVars.GetVariable( "lvl1ScoreRank" ) + "; shown: " + Labels() );
		string saved = "";
		foreach ( string name in Saved )
		{
			saved += ( saved.Length > 0 ? ", " : "" ) + name + " " + PlayerPrefs.GetInt( name );
		}
		Print( "saved (PlayerPrefs): " + saved );
		return frame;
	}

	// The scripted presses: jump (left mouse button) and dive (right), each held for a few frames; names the press that starts.
	static string Press( int levelFrame )
	{
		bool jump = ( levelFrame >= 20 && levelFrame < 24 ) || ( levelFrame >= 70 && levelFrame < 74 );
		bool dive = levelFrame >= 45 && levelFrame < 49;
		Host.SetMouseButton( 0, jump );
		Host.SetMouseButton( 1, dive );
		return levelFrame == 20 || levelFrame == 70 ? "jump" : levelFrame == 45 ? "dive" : null;
	}

	// The engine's trigger contacts: a collectable whose trigger the player's controller swept into this frame gets OnTriggerEnter.
	static Vector3 Contacts( int frame, Vector3 last, HashSet<Collider> touching )
	{
		GameObject player = GameObject.Find( "Player" );
		CharacterController body = player.GetComponent<CharacterController>();
		Vector3 size = new Vector3( body.radius * 2f, body.height, body.radius * 2f );
		Bounds swept = new Bounds( last, size );
		swept.Encapsulate( new Bounds( player.transform.position, size ) );

		foreach ( Collectable collectable in (Collectable[])UnityEngine.Object.FindObjectsOfType( typeof( Collectable ) ) )
		{
			Collider trigger = collectable.collider;
			bool inside = trigger.enabled && Overlap( swept, trigger.bounds );
			if ( inside && touching.Add( trigger ) )
			{
				int score = (int)GlobalVars.GetVariable( "score" );
				collectable.gameObject.SendMessage( "OnTriggerEnter", body );
				Print( "frame " + frame + ": the player meets a " + collectable.type + " at x " + collectable.transform.position.x.ToString( "0" )
					+ ": score " + score + " -> " + Counts().Substring( "score ".Length ) );
			}
			else if ( !inside )
			{
				touching.Remove( trigger );
			}
		}
		return player.transform.position;
	}

	static bool Overlap( Bounds a, Bounds b )
	{
		return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
	}

	static string Counts()
	{
		return "score " + GlobalVars.GetVariable( "score" ) + ", pearls " + GlobalVars.GetVariable( "pearlCount" ) + ", sand dollars "
			+ GlobalVars.GetVariable( "sandDollarCount" ) + ", multiplier " + GlobalVars.GetVariable( "multiplier" );
	}

	// The results scene's readouts that the results made visible, with their text.
	static string Labels()
	{
		string shown = "";
		foreach ( GlobalVarLabel label in (GlobalVarLabel[])UnityEngine.Object.FindObjectsOfType( typeof( GlobalVarLabel ) ) )
		{
			if ( label.Visible )
			{
				shown += ( shown.Length > 0 ? ", " : "" ) + label.name + " '" + label.Text + "'";
			}
		}
		return shown.Length > 0 ? shown : "nothing";
	}

	static void Print( string line )
	{
		Console.WriteLine( "[run] " + line );
	}
}
