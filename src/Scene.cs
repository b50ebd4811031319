/*
 * Static front end for switching scenes: ChangeScene ignores a null or empty name, records
 * NextScene and hands the load to Loader; LoadingScene is kept in GlobalVars under "loadingScene".
 */
using UnityEngine;

public class Scene
{
	public Scene()
	{
		// Throwing keeps the class usable only through its static members.
		throw new System.Exception( "This class should not be instantiated" ) ;
	}

	public static string CurrentScene
	{
		get;
		private set;
	}

	public static string LoadingScene
	{
		get
		{
			return ( string )GlobalVars.GetVariable( "loadingScene" ) ;
		}
		set
		{
			GlobalVars.SetVariable( "loadingScene", value ) ;
		}
	}

	public static string NextScene
	{
		get;
		private set;
	}

	public static SceneLoader Loader
	{
		get;
		set;
	}

	public static void ChangeScene( string scene )
	{
		if ( scene == null || scene.Length <= 0 )
		{
			return ;
		}

		// The one-argument form passes showLoadScene as true.
		ChangeScene( scene, true ) ;
	}

	public static void ChangeScene( string scene, bool showLoadScene )
	{
		if ( scene == null || scene.Length <= 0 )
		{
			return ;
		}

		NextScene = scene ;
		Loader.Load( scene, showLoadScene ) ;
	}
}
