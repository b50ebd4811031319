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
		FADE_IN			// the new clip starts at once and rises from silence
	}

	public float fadeTime = 1.0f ;

	private static BackgroundMusicController controller = null ;

	private AudioSource source = null ;
	private string currentClip = null ;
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
		controller.source.clip = Resources.Load( clip, typeof( AudioClip ) ) as AudioClip ;
		controller.fadingIn = fade == FadeTypes.FADE_IN ;
		controller.source.volume = controller.fadingIn ? 0f : 1f ;
		controller.source.Play() ;
	}

	public static void Stop()
	{
		if ( controller != null )
		{
			controller.source.Stop() ;
			controller.currentClip = null ;
			controller.fadingIn = false ;
		}
	}

	private void Awake()
	{
		source = gameObject.AddComponent<AudioSource>() ;
		source.loop = true ;
	}

	private void Update()
	{
		if ( fadingIn )
		{
			source.volume = Mathf.Min( 1f, source.volume + Time.deltaTime / fadeTime ) ;
			fadingIn = source.volume < 1f ;
		}
	}
}
