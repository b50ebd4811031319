using UnityEngine;

/// <summary>
/// Loads scenes directly or through the loading scene. Reloading the scene that is already shown
/// resets it in place.
/// </summary>
public class SceneLoader : GameScript
{
	private AsyncOperation loadOperation = null ;
	string nextScene = null ;
	bool readyToLoad = false ;


	//must be created in order of sceneTracker Titles, in sceneTracker
	string[] levelNames = new string[]
	{
		//levels
		"level1", //level 1
		"bonus_1", //level 2
		"level2", //level3
		"bonus_2", //etc.
		"level3",
		"bonus_3",
		"level4",
		"bonus_4",
		"level5",
		"bonus_5",
		"level6",
		"bonus_6",


		//nonlevels:
		"main",
		"loader",
		"intro",
		"main_menu3d",
		"level_select",
		"awards_menu",
		"learn2play",
		"fmv1",
		"fmv2",
		"fmv3"

	} ;

	private SceneTracker sceneTracker = null ;

	// Use this for initialization
	private void Start()
	{
		// Registers itself for Scene.ChangeScene.
		Scene.Loader = this ;

		sceneTracker = SceneTracker.GetSceneTracker() ;

		string curLevelName = Application.loadedLevelName ;
		sceneTracker.CurrentLevel = ( SceneTracker.LevelNames )GetLevelNum( curLevelName ) ;

		if ( sceneTracker.CurrentLevel == SceneTracker.LevelNames.NULL )
		{
			Debug.LogWarning( "Current Level marked as NULL." ) ;
		}
	}

	private int GetLevelNum( string levelName )
	{
		return Utils.FindIndexInArray( levelNames, levelName ) ;
	}

	public void Load( string scene, bool showLoadScene )
	{
		string curLevelName = Application.loadedLevelName ;
		// Recomputed on each load from the scene actually shown.
		sceneTracker.CurrentLevel = ( SceneTracker.LevelNames )GetLevelNum( curLevelName ) ;
		SceneTracker.LevelNames nextLevel = ( SceneTracker.LevelNames )GetLevelNum( scene ) ;

		Debug.Log( "Load called. scene=" + scene + ", currentLevel=" + sceneTracker.CurrentLevel + ", showLoadScene=" + ( showLoadScene ? "true" : "false" ) ) ;

		if ( scene == null || scene.Length <= 0 )
		{
			return ;
		}

		// Same target as current: objects are reset instead of reloading the scene.
		if ( scene == curLevelName )
		{
			ResetScene() ;
		}
		else
		{
			nextScene = scene ;
			// Cleared so sprites are created again in the next scene.
			CollectableAnimSprite.spritesCreated = false;

			// Reset any active session level data before loading new game level
			if ( sceneTracker.IsGameLevel( nextLevel ) )
			{
				Debug.Log( "Resetting GlobalVars level variables: " + nextLevel + " " + ( int )nextLevel ) ;
				// Only main levels clear level GlobalVars and name the level ("lvl1".."lvl6"); bonus and menu scenes keep them.
				GlobalVars.ResetLevel() ;
				GlobalVars.SetVariable( "currentLevel", scene.Replace( "level", "lvl" ) ) ;
			}

			//loadScene with or without showing the loading screen

			if ( showLoadScene != true )
			{
				loadOperation = Application.LoadLevelAsync( nextScene ) ;
			}
			else
			{
				// The loading scene comes first. Update loads the target once this finishes.
				loadOperation = Application.LoadLevelAsync( Scene.LoadingScene ) ;
				readyToLoad = true ;
			}
		}
	}

	private void Update()
	{
		//wait until the current load has finished
		if ( loadOperation == null || loadOperation.isDone == false )
		{
			return ;
		}

		//if we're ready for the next scene, and were loading to show
		//	a "friendlier" load screen, then show that load screen
		if( loadOperation != null && loadOperation.isDone )
		{
			loadOperation = null ;
			// The tracker names the scene now shown (NULL for an unlisted one).
			sceneTracker.CurrentLevel = ( SceneTracker.LevelNames )GetLevelNum( Application.loadedLevelName ) ;
		}

		//show loading (next) scene
		if ( readyToLoad )
		{
			{
				// readyToLoad is cleared, so the target is loaded once.
				loadOperation = Application.LoadLevelAsync( nextScene ) ;
				readyToLoad = false ;
			}
		}
	}

	private void ResetScene()
	{
		Debug.Log( "Resetting" ) ;

		//at least, where the scene is already loaded
		//no need to load the scene over again!

		//notify all gui resettable components to reset:
		GUIResetController resetCont = GUIResetController.GetResetController() ;
		Debug.Log( "Start GUI reset" ) ; //debug reset time code
		
		// GUIs are reset before the scene objects.
		bool resetGUIAOK = resetCont.ResetGUIs() ;

		Debug.Log( "End GUI reset" ) ; //debug reset time code
		
		// Inactive objects are not found, so they get no reset.
		GameObject[] gameObjects = (GameObject[])FindObjectsOfType( typeof( GameObject ) ) ;
		Debug.Log( "Resetting " + gameObjects.Length + " objects and all scripts attached to these objects." ) ;

		Debug.Log( "Start object reset" ) ; //debug reset time code
		//broadcast a Reset message to all game objects
		for ( int i = 0 ; i < gameObjects.Length ; i++ )
		{
			// All Reset calls finish before any LateReset, so LateReset handlers see every object
			// already reset.
			gameObjects[i].SendMessage( "Reset", SendMessageOptions.DontRequireReceiver ) ;
		}
		Debug.Log( "End object reset" ) ; //debug reset time code

		Debug.Log( "Start late object reset" ) ; //debug reset time code
		//necessary, dependent resets:
		for ( int j = 0 ; j < gameObjects.Length ; j++ )
		{
			gameObjects[j].SendMessage( "LateReset", SendMessageOptions.DontRequireReceiver ) ;
		}
		Debug.Log( "End late object reset" ) ; //debug reset time code
	}
}
