using UnityEngine;

/// <summary>
/// The one music source of the game. It lives on its own object, kept across scene loads, and
/// plays a looping clip loaded from Resources. Playing the clip already playing changes nothing.
/// </summary>
public class BackgroundMusicController : MonoBehaviour
{
	public enum FadeTypes
	{
		NONE,			// the new clip starts at full volume at once
		FADE_IN,		// the new clip starts at once and rises from silence
		FADE_OUT_IN		// the playing clip fades out, then the new clip fades in
	}

	public float fadeTime = 1.0f ;

	private static BackgroundMusicController controller = null ;

	private AudioSource source = null ;
	private string currentClip = null ;
	private FadeTypes fadeType = FadeTypes.NONE ;
	private bool fadingOut = false ;
	private bool fadingIn = false ;

	public static void Play( string clip, FadeTypes fade )
	{
		if ( controller == null )
		{
			GameObject go = new GameObject( "BackgroundMusic" ) ;
			DontDestroyOnLoad( go ) ;
			controller = go.AddComponent<BackgroundMusicController>() ;
		}

		if ( clip == controller.currentClip && controller.source.isPlaying )
		{
			return ;
		}

		controller.currentClip = clip ;
		controller.fadeType = fade ;
		if ( fade == FadeTypes.FADE_OUT_IN && controller.source.isPlaying )
		{
			controller.fadingOut = true ;
			controller.fadingIn = false ;
		}
		else
		{
			controller.StartClip() ;
		}
	}

	public static void Stop()
	{
		if ( controller != null )
		{
			controller.source.Stop() ;
			controller.currentClip = null ;
			controller.fadingOut = false ;
			controller.fadingIn = false ;
		}
	}

	private void Awake()
	{
		source = gameObject.AddComponent<AudioSource>() ;
		source.loop = true ;
	}

	private void StartClip()
	{
		source.Stop() ;
		source.clip = Resources.Load( currentClip, typeof( AudioClip ) ) as AudioClip ;
		fadingOut = false ;
		fadingIn = fadeType != FadeTypes.NONE ;
		source.volume = fadingIn ? 0f : 1f ;
		source.Play() ;
	}

	private void Update()
	{
		if ( fadingOut )
		{
			source.volume = Mathf.Max( 0f, source.volume - Time.deltaTime / fadeTime ) ;
			if ( source.volume <= 0f )
			{
				StartClip() ;
			}
		}
		else if ( fadingIn )
		{
			source.volume = Mathf.Min( 1f, source.volume + Time.deltaTime / fadeTime ) ;
			fadingIn = source.volume < 1f ;
		}
	}
}
