using UnityEngine;

/// <summary>
/// The host's part: the objects each scene file would hold, registered as the scenes' builders.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene( "main", MainScene );
	}

	/// <summary>The first scene: the game's start and the services beside it, and its main script.</summary>
	public static void MainScene()
	{
		GameObject main = new GameObject( "main" );
		main.AddComponent<AppConfigManager>();
		main.AddComponent<SceneLoader>();
		main.AddComponent<WebsiteRequester>();
		main.AddComponent<ScoreRequester>();
		new GameObject( "SceneMain" ).AddComponent<SceneMain>();
	}

	/// <summary>Registers the scenes and loads the first one, as the engine does at start; returns its main object.</summary>
	public static GameObject FirstScene( string level )
	{
		Register();
		Application.LoadLevel( level );
		Host.Step();
		return GameObject.Find( "main" );
	}
}
