/*
 * Base for scene scripts: Awake keeps the screen from sleeping and, when a clip name is set,
 * starts that background music with the chosen fade.
 */
using UnityEngine;

public class SceneMain : GameScript
{
	public BackgroundMusicController.FadeTypes bgMusicFadeType ;
	public string bgMusicClip = string.Empty ;
	
	protected virtual void Awake()
	{
		//keep screen awake
		Screen.sleepTimeout = SleepTimeout.NeverSleep ;

		if( bgMusicClip != null && bgMusicClip.Length > 0 )
		{
			BackgroundMusicController.Play( bgMusicClip, bgMusicFadeType ) ;
		}
	}
}
