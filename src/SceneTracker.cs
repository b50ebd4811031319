/*
 * Keeps one shared record of the current level, derives the previous and next levels from it by
 * stepping the value, and classes values as main or bonus levels. Main levels take even values and
 * bonus levels odd ones, so stepping runs level, bonus, level, the same order as the scene names
 * listed in SceneLoader.
 */
using UnityEngine;

public class SceneTracker
{
	public enum LevelNames
	{
		LevelOne = 0,
		LevelTwo = 2,
		LevelThree = 4,
		LevelFour = 6,
		LevelFive = 8,
		LevelSix = 10,
		BonusOne = 1,
		BonusTwo = 3,
		BonusThree = 5,
		BonusFour = 7,
		BonusFive = 9,
		BonusSix = 11,

		NULL = -1
	} ;

	private static SceneTracker sceneTracker;

	private SceneTracker.LevelNames prevLevel ;
	private SceneTracker.LevelNames curLevel ;
	private SceneTracker.LevelNames nextLevel ;

	private SceneTracker()
	{
		//hidden constructor
	}

	/// <summary>
	/// Creates the instance on the first call and returns that same instance on every later call.
	/// </summary>
	public static SceneTracker GetSceneTracker()
	{
		if ( sceneTracker == null )
		{
			sceneTracker = new SceneTracker() ;
		}
		return sceneTracker ;
	}

	public bool IsBonusLevel(SceneTracker.LevelNames name)
	{
		if ( name == SceneTracker.LevelNames.BonusOne ||
		    name == SceneTracker.LevelNames.BonusTwo ||
		    name == SceneTracker.LevelNames.BonusThree ||
		    name == SceneTracker.LevelNames.BonusFour ||
		    name == SceneTracker.LevelNames.BonusFive ||
		    name == SceneTracker.LevelNames.BonusSix )
		{
			return true ;
		}
		return false ;
	}

	public bool IsGameLevel(SceneTracker.LevelNames name)
	{
		if (name == SceneTracker.LevelNames.LevelOne ||
		    name == SceneTracker.LevelNames.LevelTwo ||
		    name == SceneTracker.LevelNames.LevelThree ||
		    name == SceneTracker.LevelNames.LevelFour ||
		    name == SceneTracker.LevelNames.LevelFive ||
		    name == SceneTracker.LevelNames.LevelSix )
		{
			return true ;
		}
		return false ;
	}

	public bool IsCurrentBonusLevel
	{
		get
		{
			return IsBonusLevel( this.CurrentLevel ) ;
		}
	}

	public bool IsCurrentGameLevel
	{
		get
		{
			return IsGameLevel( this.CurrentLevel ) ;
		}
	}

	public SceneTracker.LevelNames CurrentLevel
	{
		get
		{
			return curLevel ;
		}
		set
		{
			curLevel = value ;

			// Neighbours are plain steps of one: LevelTwo (2) gives next BonusTwo (3) and previous
			// BonusOne (1); BonusSix (11) has no next and LevelOne (0) no previous, while NULL
			// (-1) gets next LevelOne (0) and previous NULL.
			nextLevel = curLevel < SceneTracker.LevelNames.BonusSix ? curLevel + 1 : SceneTracker.LevelNames.NULL ;

			prevLevel = curLevel > SceneTracker.LevelNames.LevelOne ? curLevel - 1 : SceneTracker.LevelNames.NULL ;
		}
	}

	public SceneTracker.LevelNames NextLevel
	{
		get
		{
			return nextLevel ;
		}
	}

	public SceneTracker.LevelNames PrevLevel
	{
		get
		{
			return prevLevel ;
		}
	}
}
