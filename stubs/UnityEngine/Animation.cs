// Stand-in for the Unity 4 engine: the legacy Animation component (clip states advanced in game time; no curves).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		// Set by the host, which makes the clips (the engine reads it from the clip's curves).
		public float length { get; set; }
	}

	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;
		internal string m_Name;

		public float time { get; set; }

		public float speed { get; set; } = 1f;

		// Playing.
		public bool enabled { get; set; }

		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
	}

	// A played clip plays until its length has passed, then stops; queued clips follow when nothing plays.
	public class Animation : Behaviour
	{
		private List<AnimationState> m_States = new List<AnimationState>();
		private List<AnimationState> m_Queue = new List<AnimationState>();
		private bool m_AutoPlayed;

		public AnimationClip clip;
		public bool playAutomatically = true;

		public AnimationState this[string name] { get { return Find( name ); } }

		public bool isPlaying
		{
			get
			{
				foreach ( AnimationState s in m_States )
				{
					if ( s.enabled )
					{
						return true;
					}
				}
				return false;
			}
		}

		public void AddClip( AnimationClip clip, string newName )
		{
			AnimationState state = Find( newName );
			if ( state == null )
			{
				state = new AnimationState();
				state.m_Name = newName;
				m_States.Add( state );
			}
			state.m_Clip = clip;
			if ( this.clip == null )
			{
				this.clip = clip;
			}
		}

		public AnimationClip GetClip( string name )
		{
			AnimationState state = Find( name );
			return state != null ? state.m_Clip : null;
		}

		public bool IsPlaying( string name )
		{
			AnimationState state = Find( name );
			return state != null && state.enabled;
		}

		public bool Play()
		{
			if ( clip == null )
			{
				return false;
			}
			foreach ( AnimationState s in m_States )
			{
				if ( s.m_Clip == clip )
				{
					return Play( s.m_Name );
				}
			}
			AddClip( clip, clip.name );
			return Play( clip.name );
		}

		// Stops the others; a clip already playing keeps its time.
		public bool Play( string animation )
		{
			AnimationState state = Find( animation );
			if ( state == null )
			{
				Debug.LogWarning( "The animation state " + animation + " could not be played because it couldn't be found!" );
				return false;
			}
			m_Queue.Clear();
			foreach ( AnimationState s in m_States )
			{
				if ( s != state )
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			Start( state, state.enabled );
			return true;
		}

		public AnimationState PlayQueued( string animation )
		{
			AnimationState state = Find( animation );
			if ( state == null )
			{
				return null;
			}
			if ( isPlaying )
			{
				m_Queue.Add( state );
			}
			else
			{
				Start( state, false );
			}
			return state;
		}

		public void CrossFade( string animation )
		{
			Play( animation );
		}

		/// <summary>
		/// fadeLength is ignored and nothing fades: the clip starts at once, as with Play, whereas
		/// Unity fades it in over that many seconds while fading the others out.
		/// </summary>
		public void CrossFade( string animation, float fadeLength )
		{
			Play( animation );
		}

		public AnimationState CrossFadeQueued( string animation )
		{
			return PlayQueued( animation );
		}

		public AnimationState CrossFadeQueued( string animation, float fadeLength )
		{
			return PlayQueued( animation );
		}

		// Plays the clip beside the others while its weight is above zero.
		public void Blend( string animation, float targetWeight, float fadeLength )
		{
			AnimationState state = Find( animation );
			if ( state == null )
			{
				return;
			}
			// Weights and fadeLength are not kept in this stub: any weight above zero just starts
			// the clip and any other weight stops it, whereas Unity moves the state's weight
			// toward targetWeight over fadeLength.
			if ( targetWeight > 0f )
			{
				Start( state, state.enabled );
			}
			else
			{
				state.enabled = false;
			}
		}

		public void Stop()
		{
			m_Queue.Clear();
			foreach ( AnimationState s in m_States )
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach ( AnimationState s in m_States )
			{
				s.time = 0f;
			}
		}

		private AnimationState Find( string name )
		{
			foreach ( AnimationState s in m_States )
			{
				if ( s.m_Name == name )
				{
					return s;
				}
			}
			return null;
		}

		// A clip of length 0 is over at once.
		private static void Start( AnimationState state, bool keepTime )
		{
			if ( !keepTime )
			{
				state.time = 0f;
			}
			state.enabled = state.length > 0f;
		}

		internal override void OnCloned( Component original )
		{
			Dictionary<AnimationState, AnimationState> copies = new Dictionary<AnimationState, AnimationState>();
			List<AnimationState> states = new List<AnimationState>();
			foreach ( AnimationState s in ( (Animation)original ).m_States )
			{
				AnimationState copy = new AnimationState();
				copy.m_Name = s.m_Name;
				copy.m_Clip = s.m_Clip;
				copy.time = s.time;
				copy.speed = s.speed;
				copy.enabled = s.enabled;
				copies[s] = copy;
				states.Add( copy );
			}
			m_States = states;
			m_AutoPlayed = false;
			m_Queue = new List<AnimationState>();
			foreach ( AnimationState s in ( (Animation)original ).m_Queue )
			{
				m_Queue.Add( copies[s] );
			}
		}

		internal override bool Ticks { get { return true; } }

		internal override void FrameTick( float gameDelta, float realDelta )
		{
			if ( !enabled )
			{
				return;
			}
			if ( !m_AutoPlayed )
			{
				m_AutoPlayed = true;
				if ( playAutomatically && clip != null && !isPlaying )
				{
					Play();
				}
			}
			foreach ( AnimationState s in m_States )
			{
				if ( s.enabled )
				{
					s.time += gameDelta * s.speed;
					// This stub has no wrap mode, so every clip stops at its end, whereas Unity
					// loops or holds a clip according to its wrap mode.
					if ( s.time >= s.length || s.time < 0f )
					{
						s.enabled = false;
						s.time = 0f;
					}
				}
			}
			while ( m_Queue.Count > 0 && !isPlaying )
			{
				AnimationState next = m_Queue[0];
				m_Queue.RemoveAt( 0 );
				Start( next, false );
			}
		}
	}
}
