using UnityEngine;

/// <summary>
/// A trigger volume that makes the player's ball leave or return; SideScrollPlayerController reads
/// the type and ballLeaveHeight when it enters.
/// </summary>
public class BallTriggerController : GameScript
{
	public enum BallTriggerTypes
	{
		LEAVE,
		RETURN
	}

	public BallTriggerTypes ballTriggerType = BallTriggerTypes.LEAVE ;

	public float ballLeaveHeight = 0f ;
}
