/*
 * Stores the settings for swapping a player animation: an entry clip and an exit clip, each with a
 * crossfade flag and a player state, plus per-state override flags. The accessors write straight
 * into the two AnimationData objects, so setting Animation or IsCrossFade changes enterAnimData.
 * The override flags live both in two parallel lists and in a dictionary. InitDictionary copies
 * the lists into the dictionary, while SetOverrideState edits only the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimationOverride
{
	/// <summary>
	/// One clip setting; the same shape serves both the entry and the exit animation.
	/// </summary>
	[Serializable]
	public class AnimationData
	{
		public string animation;
		public bool isCrossFade;
		public SideScrollPlayerController.PlayerState stateToSet;
		
		public AnimationData( string anim, bool cross, 
			SideScrollPlayerController.PlayerState state )
		{
			animation = anim;
			isCrossFade = cross;
			stateToSet = state;
		}
	}
	
	public bool enabled = true;
	/// <summary>
	/// Both entry and exit default to an empty clip name, no crossfade and the IDLE state.
	/// </summary>
	public AnimationData enterAnimData = new AnimationData(string.Empty, false, 
		SideScrollPlayerController.PlayerState.IDLE);
	public AnimationData exitAnimData = new AnimationData(string.Empty, false, 
		SideScrollPlayerController.PlayerState.IDLE);
	
	public string exitAnimation = string.Empty;
	
	public GameObject animObject;
	public Dictionary< SideScrollPlayerController.PlayerState, bool > statesToOverride = new Dictionary< SideScrollPlayerController.PlayerState, bool >()
	{
		{ SideScrollPlayerController.PlayerState.IDLE, false },
		{ SideScrollPlayerController.PlayerState.AIR_DIVING, false },
		{ SideScrollPlayerController.PlayerState.DIVING, false },
		{ SideScrollPlayerController.PlayerState.GLIDING, false },
		{ SideScrollPlayerController.PlayerState.JUMPING, false },
		{ SideScrollPlayerController.PlayerState.SPEED_FLOATING, false },
	};
	
	/// <summary>
	/// InitDictionary reads states and overrideList pairwise by index, so the flag for states[i] is
	/// overrideList[i]; both start with six entries, all false.
	/// </summary>
	public List< SideScrollPlayerController.PlayerState > states =
		new List< SideScrollPlayerController.PlayerState >()
	{  
		SideScrollPlayerController.PlayerState.IDLE,
		SideScrollPlayerController.PlayerState.AIR_DIVING,
		SideScrollPlayerController.PlayerState.DIVING,
		SideScrollPlayerController.PlayerState.GLIDING,
		SideScrollPlayerController.PlayerState.JUMPING,
		SideScrollPlayerController.PlayerState.SPEED_FLOATING,
	};
	
	public List< bool > overrideList = new List< bool >()
	{
		false, false, false, false, false, false
	};
	
	public bool exitOnStateChange = false;
	public bool hasPlayedAnimation = false;
	
	//------------
	//Accessors
	//------------
	#region Accessors
		public bool Enabled{ get{ return this.enabled; } set{ this.enabled = value; } }
		public bool HasPlayedAnimation{ get{ return this.hasPlayedAnimation; } set{ this.hasPlayedAnimation = value; } }
		public bool ExitOnStateChange{ get{ return this.exitOnStateChange; } set{ this.exitOnStateChange = value; } }
		
		public bool IsCrossFade { get { return enterAnimData.isCrossFade; } set { enterAnimData.isCrossFade = value; } }
		public bool ExitIsCrossFade { get { return exitAnimData.isCrossFade; } set { exitAnimData.isCrossFade = value; } }
		
		public string Animation { get { return enterAnimData.animation; } set { enterAnimData.animation = value; } }
		public string ExitAnimation { get { return exitAnimData.animation; } set { exitAnimData.animation = value; } }
		
		public SideScrollPlayerController.PlayerState EnterStateToSet 
		{ 
			get { return enterAnimData.stateToSet; } 
			set { enterAnimData.stateToSet = value; } 
		}
		
		public SideScrollPlayerController.PlayerState ExitStateToSet 
		{ 
			get { return exitAnimData.stateToSet; } 
			set { exitAnimData.stateToSet = value; } 
		}
		
		public GameObject AnimObject { get { return this.animObject; } set { this.animObject = value; } }
		public List< SideScrollPlayerController.PlayerState > States { get { return this.states; } set { this.states = value; } }
		public List< bool > OverrideList { get { return this.overrideList; } set { this.overrideList = value; } }
		public Dictionary< SideScrollPlayerController.PlayerState, bool > StatesToOverride { get { return this.statesToOverride; } set 
			{ 
				Debug.Log( "SETTING Dict FROM : " + this.statesToOverride.Values + " TO: " + value.Values );
				this.statesToOverride = value; 
			} 
		}
	#endregion
	
	//------------
	//Methods
	//------------
	#region Methods
		public void SetOverrideState( SideScrollPlayerController.PlayerState state, bool isOverrideState )
		{
			// The dictionary indexer adds the state if it is missing and overwrites it otherwise.
			statesToOverride[ state ] = isOverrideState;
		}
		
		public void PlayAnimation()
		{
			// The entry clip plays once; later calls do nothing until HasPlayedAnimation is set
			// back to false.
			if(!hasPlayedAnimation)
			{
				this.hasPlayedAnimation = true;
				if( this.enterAnimData.isCrossFade )
				{
					// CrossFade blends from the current clip, while Play switches at once;
					// animObject must carry an Animation component.
					animObject.animation.CrossFade( this.enterAnimData.animation );
				}
				else
				{
					animObject.animation.Play( this.enterAnimData.animation );
				}
			}
		}
		
		public void PlayExitAnimation()
		{
			// Unlike PlayAnimation, the exit clip has no play-once guard and plays on every call.
			if( this.exitAnimData.isCrossFade )
			{
				animObject.animation.CrossFade( this.exitAnimData.animation );
			}
			else
			{
				animObject.animation.Play( this.exitAnimData.animation );
			}
		}
		
		public void InitDictionary()
		{
			// overrideList needs at least as many entries as states, or indexing past its end
			// throws; states not in the list keep their dictionary value.
			for( int i = 0; i < this.states.Count; ++i )
			{
				this.statesToOverride[ this.states[ i ] ] = this.overrideList[ i ];
			}
		}
		#endregion
}
