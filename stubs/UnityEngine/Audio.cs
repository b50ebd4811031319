// Stand-in for the Unity 4 engine: AudioSource and AudioClip (no sound; play state and time kept).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// Set by the host, which makes the clips (the engine reads it from the sound file).
		public float length { get; set; }
	}

	// Plays in unscaled time: a non-looping clip stops after its length; without a clip it plays until stopped.
	public class AudioSource : Behaviour
	{
		private bool m_Playing;
		private bool m_Paused;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		public bool loop;

		public bool isPlaying { get { return m_Playing; } }

		public void Play()
		{
			if ( !m_Paused )
			{
				time = 0f;
			}
			m_Paused = false;
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			time = 0f;
		}

		public void Pause()
		{
			if ( m_Playing )
			{
				m_Playing = false;
				m_Paused = true;
			}
		}

		internal override bool Ticks { get { return true; } }

		internal override void FrameTick( float gameDelta, float realDelta )
		{
			if ( !m_Playing || !enabled )
			{
				return;
			}
			time += realDelta * Mathf.Abs( pitch );
			if ( clip == null )
			{
				return;
			}
			if ( time >= clip.length )
			{
				if ( loop && clip.length > 0f )
				{
					time = time % clip.length;
				}
				else
				{
					Stop();
				}
			}
		}
	}
}
