using UnityEngine;

public class VideoSceneMain : SceneMain
{
	public string autoSkipGlobalVarName = null ;

	public string nextScene = null ;
	public bool showSceneLoader = true ;

	protected override void Awake()
	{
		base.Awake() ;

		// A true bool under this GlobalVars name skips straight to nextScene, and music is not
		// stopped. A non-bool value makes the cast throw.
		if ( autoSkipGlobalVarName != null )
		{
			object autoSkip = GlobalVars.GetVariable( autoSkipGlobalVarName ) ;
			if ( autoSkip != null && ( bool )autoSkip == true )
			{
				Debug.Log( "Skipping!" ) ;
				Scene.ChangeScene( nextScene, showSceneLoader ) ;
				return ;
			}
			// Seen now: a later visit skips the movie, and the results save the flag.
			GlobalVars.SetVariable( autoSkipGlobalVarName, true ) ;
		}


		BackgroundMusicController.Stop() ;
	}
}
