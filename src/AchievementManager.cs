using UnityEngine;

public class AchievementManager
{
	/// <summary>
	/// Marks the award earned under the key GlobalVars.Reset writes for it, e.g. "AWARD_4Complete".
	/// Callers grant awards already held again; only a new award sets "gotAchievement".
	/// </summary>
	public static void GrantAchievement( AchievementTypes type )
	{
		string key = type.ToString() + "Complete" ;
		object complete = GlobalVars.GetVariable( key ) ;
		if ( complete == null || ( bool )complete == false )
		{
			GlobalVars.SetVariable( key, true ) ;
			GlobalVars.SetVariable( "gotAchievement", true ) ;
		}
	}
}
