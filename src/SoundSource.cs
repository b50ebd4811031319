using UnityEngine;

/// <summary>
/// Plays one named sound on its object through an AudioSource of its own, so several can sit on
/// one object. The sound is the AudioClip loaded from Resources under name.
/// </summary>
public class SoundSource : MonoBehaviour
{
	// The sound's name, not the object's: PlayerSound finds a source by comparing it with soundName.
	public new string name = string.Empty ;

	public bool loop = false ;

	private AudioSource source = null ;

	public bool isPlaying
	{
		get
		{
			return source.isPlaying ;
		}
	}

	public float volume
	{
		get
		{
			return source.volume ;
		}
		set
		{
			source.volume = value ;
		}
	}

	public float time
	{
		get
		{
			return source.time ;
		}
		set
		{
			source.time = value ;
		}
	}

	private void Awake()
	{
		source = gameObject.AddComponent<AudioSource>() ;
	}

	public void Play()
	{
		// Loaded on first play, so a name set after AddComponent is still used.
		if ( source.clip == null )
		{
			source.clip = Resources.Load( name, typeof( AudioClip ) ) as AudioClip ;
		}
		source.loop = loop ;
		source.Play() ;
	}

	public void Stop()
	{
		source.Stop() ;
	}

	public void Pause()
	{
		source.Pause() ;
	}
}
