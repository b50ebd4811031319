/*
 * Grants the AWARD_14 achievement when this scene's script starts.
 */
using UnityEngine;

public class Level4Main : SceneMain
{
	private void Start()
	{
		AchievementManager.GrantAchievement( AchievementTypes.AWARD_14 ) ;
	}
}
