/*
 * Holds the game's shared state in a single static table that maps string names to boxed values.
 * Any script can read or write it through static calls. A separate list records which names count
 * as persistent; it stores only names and no values. Reset writes a default for every known name,
 * including the persistent ones, and marks the persistent names. ResetLevel rewrites only the
 * per-run counters and leaves per-level records and totals alone. The readers return null rather
 * than throw until the first write creates the table.
 */
using UnityEngine;

public class GlobalVars
{
	/// <summary>
	/// Stays null until the first SetVariable call, so every reader checks for null before touching
	/// it.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, object> variables;
	/// <summary>
	/// Holds names in the order they were first marked, and SetPersistent keeps duplicates out.
	/// </summary>
	private static System.Collections.Generic.List<string> persistentVariables = null;
	
	/// <summary>
	/// Throws on construction, so all access goes through the static members.
	/// </summary>
	public GlobalVars()
	{
		throw new System.Exception("This class should not be instantiated");
	}
	public static string[] PersistentNames
	{
		get
		{
			// Returns a new array copy, so later marks do not show in an array already handed out;
			// before any SetPersistent it returns null, not an empty array.
			return persistentVariables != null ? persistentVariables.ToArray() : null;
		}
	}
	public static string[] VariableNames
	{
		get
		{
			// Before any variable is set, callers get null here rather than an empty array.
			if (variables == null) return null;
			
			// Copies the keys into a snapshot array in the dictionary's enumeration order, so
			// callers may set variables while walking it.
			string[] names = new string[variables.Keys.Count];
			variables.Keys.CopyTo( names, 0 );
			return names;
		}
	}
	
	public static bool Exists( string name )
	{
		// Unlike GetVariable, this does not check name for null; once the table exists, a null
		// name reaches ContainsKey, which throws ArgumentNullException.
		return variables != null && variables.ContainsKey( name );
	}
	
	public static object GetVariable( string name )
	{
		// An absent key and a key stored with a null value both come back as null, so use Exists
		// to tell them apart.
		return variables != null && name != null && variables.ContainsKey( name ) ? variables[name] : null;
	}
	
	public static System.Type GetVariableType( string name )
	{
		// Gives the runtime type of the boxed value, for example System.Int32 for "score", because
		// Reset stores the int literal 0; it gives null for missing or null entries.
		object value = GetVariable( name );
		return value != null ? value.GetType() : null;
	}
	
	public static bool IsPersistent( string name )
	{
		return persistentVariables != null && persistentVariables.Contains( name );
	}
	
	/// <summary>
	/// Marking is idempotent, and the name does not need to exist in the value table.
	/// </summary>
	public static void SetPersistent( string name )
	{
		if ( persistentVariables == null )
			persistentVariables = new System.Collections.Generic.List<string>();
		
		if ( persistentVariables.Contains( name ) )
			return;
		
		persistentVariables.Add( name );
	}
	
	public static void SetVariable( string name, object value )
	{
		if ( variables == null )
			variables = new System.Collections.Generic.Dictionary<string, object>();
		
		// Adds the entry or overwrites it, and values are stored boxed; a value stored as int 0
		// must be read back with (int), because (float) on that box throws InvalidCastException.
		variables[name] = value;
	}
	
	/// <summary>
	/// Overwrites every listed value with its default, the persistent ones included, and then marks
	/// the persistent names; calling it again does not grow the persistent list.
	/// </summary>
	public static void Reset()
	{
		// Game Variables
		SetVariable( "debugMode", false );
		SetVariable( "isPaused", false );
		SetVariable( "bonusStage", 0 );
		
		// Asset and scene variables
		SetVariable( "assetsPath", "Assets/Resources" );		// Assets Path.
		SetVariable( "defaultLocale", Locale.EN_US );			// Default locale.
		SetVariable( "currentLocale", Locale.EN_US );			// Current locale.
		SetVariable( "loadingScene", "loader" );				// Loading scene.
		// Stored as a boxed Vector2 struct, so readers unbox it with (Vector2).
		SetVariable( "targetScreenSize", new Vector2( 1920f, 1080f ) );		// Target screen size.
		
		// SOCIAL VARS
		SetVariable( "fbName", string.Empty );
		SetVariable( "fbLoggedIn", false );
		SetVariable( "fbAuthToken", string.Empty );
		SetVariable( "fbAppToken", string.Empty );
		SetVariable( "fbLinkName", "Crabs & Penguins" );
		SetVariable( "fbLinkURL", string.Empty );
		
		SetVariable( "twAuthToken", string.Empty );
		SetVariable( "twLinkName", "Crabs & Penguins" );
		SetVariable( "twLinkURL", string.Empty );
		
		// Holds one posted flag per level, lvl1 through lvl6, and each is marked persistent below.
		SetVariable( "lvl1ScorePosted", false );
		SetVariable( "lvl2ScorePosted", false );
		SetVariable( "lvl3ScorePosted", false );
		SetVariable( "lvl4ScorePosted", false );
		SetVariable( "lvl5ScorePosted", false );
		SetVariable( "lvl6ScorePosted", false );
		
		// LEVEL VARS
		SetVariable( "gotCokeCap", false );
		SetVariable( "cokeCapScore", 0 );
		
		SetVariable( "pearlCount", 0 );
		SetVariable( "pearlScore", 0 );
		
		SetVariable( "sandDollarCount", 0 );
		SetVariable( "sandDollarScore", 0 );
		
		SetVariable( "starfishCount", 0 );
		SetVariable( "starfishScore", 0 );
		
		SetVariable( "score", 0 );
		SetVariable( "scoreRank", 0 );
		// Starts at 1 while every other counter starts at 0; ResetLevel restores the same value.
		SetVariable( "multiplier", 1 );
		
		// JetStreamEndSequenceController compares this value with "lvl6" to grant AWARD_15.
		SetVariable( "currentLevel", string.Empty );
		
		// UI
		SetVariable( "lvl1CompleteAnim", false );
		SetVariable( "lvl1Complete", false );
		SetVariable( "lvl2CompleteAnim", false );
		SetVariable( "lvl2Complete", false );
		SetVariable( "lvl3CompleteAnim", false );
		SetVariable( "lvl3Complete", false );
		SetVariable( "lvl4CompleteAnim", false );
		SetVariable( "lvl4Complete", false );
		SetVariable( "lvl5CompleteAnim", false );
		SetVariable( "lvl5Complete", false );
		SetVariable( "lvl6CompleteAnim", false );
		SetVariable( "lvl6Complete", false );
		
		// JetStreamEndSequenceController sets this to true when the end sequence plays.
		SetVariable( "showResults", false );
		SetVariable( "totalScore", 0 );
		SetVariable( "totalPearls", 0 );
		SetVariable( "totalSandDollars", 0 );
		SetVariable( "totalStarfish", 0 );
		SetVariable( "resultsTotal", 0 );
		
		SetVariable( "lvl1CokeCap", false );
		SetVariable( "lvl1HighScore", 0 );
		SetVariable( "lvl1PearlScore", 0 );
		SetVariable( "lvl1SandDollarScore", 0 );
		SetVariable( "lvl1StarfishScore", 0 );
		SetVariable( "lvl1ScoreRank", 0 );
		
		SetVariable( "lvl2CokeCap", false );
		SetVariable( "lvl2HighScore", 0 );
		SetVariable( "lvl2PearlScore", 0 );
		SetVariable( "lvl2SandDollarScore", 0 );
		SetVariable( "lvl2StarfishScore", 0 );
		SetVariable( "lvl2ScoreRank", 0 );
		
		SetVariable( "lvl3CokeCap", false );
		SetVariable( "lvl3HighScore", 0 );
		SetVariable( "lvl3PearlScore", 0 );
		SetVariable( "lvl3SandDollarScore", 0 );
		SetVariable( "lvl3StarfishScore", 0 );
		SetVariable( "lvl3ScoreRank", 0 );
		
		SetVariable( "lvl4CokeCap", false );
		SetVariable( "lvl4HighScore", 0 );
		SetVariable( "lvl4PearlScore", 0 );
		SetVariable( "lvl4SandDollarScore", 0 );
		SetVariable( "lvl4StarfishScore", 0 );
		SetVariable( "lvl4ScoreRank", 0 );
		
		SetVariable( "lvl5CokeCap", false );
		SetVariable( "lvl5HighScore", 0 );
		SetVariable( "lvl5PearlScore", 0 );
		SetVariable( "lvl5SandDollarScore", 0 );
		SetVariable( "lvl5StarfishScore", 0 );
		SetVariable( "lvl5ScoreRank", 0 );
		
		SetVariable( "lvl6CokeCap", false );
		SetVariable( "lvl6HighScore", 0 );
		SetVariable( "lvl6PearlScore", 0 );
		SetVariable( "lvl6SandDollarScore", 0 );
		SetVariable( "lvl6StarfishScore", 0 );
		SetVariable( "lvl6ScoreRank", 0 );
		
		// ACHIEVEMENTS & AWARDS
		SetVariable( "gotAchievement", false );
		// Each key is the enum member name plus "Complete", for example "AWARD_1Complete"; the
		// SetPersistent calls below build the same strings so that the two lists match.
		SetVariable( AchievementTypes.AWARD_1.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_2.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_3.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_4.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_5.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_6.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_7.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_8.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_9.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_10.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_11.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_12.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_13.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_14.ToString() + "Complete", false );
		SetVariable( AchievementTypes.AWARD_15.ToString() + "Complete", false );
		
		// FMV'S
		SetVariable( "fmvIntroPlayed", false );
		SetVariable( "fmv1Played", false );
		SetVariable( "fmv2Played", false );
		SetVariable( "fmv3Played", false );
		
		// SETUP PERSISTENT VARIABLES.
		SetPersistent( "currentLocale" );
		
		SetPersistent( "fbAuthToken" );
		SetPersistent( "fbName" );
		SetPersistent( "fbLoggedIn" );
		SetPersistent( "twAuthToken" );
		
		SetPersistent( "lvl1ScorePosted" );
		SetPersistent( "lvl2ScorePosted" );
		SetPersistent( "lvl3ScorePosted" );
		SetPersistent( "lvl4ScorePosted" );
		SetPersistent( "lvl5ScorePosted" );
		SetPersistent( "lvl6ScorePosted" );
		
		SetPersistent( "lvl1Complete" );
		SetPersistent( "lvl1CokeCap" );
		SetPersistent( "lvl1HighScore" );
		SetPersistent( "lvl1PearlScore" );
		SetPersistent( "lvl1SandDollarScore" );
		SetPersistent( "lvl1StarfishScore" );
		SetPersistent( "lvl1ScoreRank" );
		
		SetPersistent( "lvl2Complete" );
		SetPersistent( "lvl2CokeCap" );
		SetPersistent( "lvl2HighScore" );
		SetPersistent( "lvl2PearlScore" );
		SetPersistent( "lvl2SandDollarScore" );
		SetPersistent( "lvl2StarfishScore" );
		SetPersistent( "lvl2ScoreRank" );
		
		SetPersistent( "lvl3Complete" );
		SetPersistent( "lvl3CokeCap" );
		SetPersistent( "lvl3HighScore" );
		SetPersistent( "lvl3PearlScore" );
		SetPersistent( "lvl3SandDollarScore" );
		SetPersistent( "lvl3StarfishScore" );
		SetPersistent( "lvl3ScoreRank" );
		
		SetPersistent( "lvl4Complete" );
		SetPersistent( "lvl4CokeCap" );
		SetPersistent( "lvl4HighScore" );
		SetPersistent( "lvl4PearlScore" );
		SetPersistent( "lvl4SandDollarScore" );
		SetPersistent( "lvl4StarfishScore" );
		SetPersistent( "lvl4ScoreRank" );
		
		SetPersistent( "lvl5Complete" );
		SetPersistent( "lvl5CokeCap" );
		SetPersistent( "lvl5HighScore" );
		SetPersistent( "lvl5PearlScore" );
		SetPersistent( "lvl5SandDollarScore" );
		SetPersistent( "lvl5StarfishScore" );
		SetPersistent( "lvl5ScoreRank" );
		
		SetPersistent( "lvl6Complete" );
		SetPersistent( "lvl6CokeCap" );
		SetPersistent( "lvl6HighScore" );
		SetPersistent( "lvl6PearlScore" );
		SetPersistent( "lvl6SandDollarScore" );
		SetPersistent( "lvl6StarfishScore" );
		SetPersistent( "lvl6ScoreRank" );
		
		// The running totals persist, but "resultsTotal" and the per-run counters are not marked.
		SetPersistent( "totalScore" );
		SetPersistent( "totalPearls" );
		SetPersistent( "totalSandDollars" );
		SetPersistent( "totalStarfish" );
		
		SetPersistent( AchievementTypes.AWARD_1.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_2.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_3.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_4.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_5.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_6.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_7.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_8.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_9.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_10.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_11.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_12.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_13.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_14.ToString() + "Complete" );
		SetPersistent( AchievementTypes.AWARD_15.ToString() + "Complete" );
		
		SetPersistent( "fmvIntroPlayed" );
		SetPersistent( "fmv1Played" );
		SetPersistent( "fmv2Played" );
		SetPersistent( "fmv3Played" );
	}
	
	/// <summary>
	/// Clears only per-run values; debugMode, bonusStage, currentLevel, the totals and the
	/// persistent per-level records are left as they were. It also writes "newHighScore", which
	/// Reset never sets, so that name reads null until this method runs.
	/// </summary>
	public static void ResetLevel()
	{
		SetVariable( "isPaused", false );
		
		SetVariable( "gotCokeCap", false );
		SetVariable( "cokeCapScore", 0 );
		
		SetVariable( "pearlCount", 0 );
		SetVariable( "pearlScore", 0 );
		
		SetVariable( "sandDollarCount", 0 );
		SetVariable( "sandDollarScore", 0 );
		
		SetVariable( "starfishCount", 0 );
		SetVariable( "starfishScore", 0 );
		
		SetVariable( "score", 0 );
		SetVariable( "scoreRank", 0 );
		SetVariable( "multiplier", 1 );
		
		SetVariable( "newHighScore", false );
		SetVariable( "showResults", false );
		SetVariable( "resultsTotal", 0 );
	}
}
