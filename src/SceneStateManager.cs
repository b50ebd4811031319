using UnityEngine;

/// <summary>
/// Checkpoint state of the loaded scene, by messages to every active object as
/// SceneLoader.ResetScene sends them.
/// </summary>
public class SceneStateManager
{
	/// <summary>
	/// At a checkpoint: each object stores its own state on "OnSave" (Spawner keeps the spawn point).
	/// </summary>
	public static void Save()
	{
		GameObject[] gameObjects = ( GameObject[] )GameObject.FindObjectsOfType( typeof( GameObject ) ) ;
		for ( int i = 0 ; i < gameObjects.Length ; i++ )
		{
			gameObjects[i].SendMessage( "OnSave", SendMessageOptions.DontRequireReceiver ) ;
		}
	}

	/// <summary>
	/// After a death: "Reset" then "LateReset" put the scene's objects back, while the Spawner keeps
	/// the checkpoint it reached.
	/// </summary>
	public static void Restore()
	{
		GameObject[] gameObjects = ( GameObject[] )GameObject.FindObjectsOfType( typeof( GameObject ) ) ;
		for ( int i = 0 ; i < gameObjects.Length ; i++ )
		{
			gameObjects[i].SendMessage( "Reset", SendMessageOptions.DontRequireReceiver ) ;
		}
		for ( int j = 0 ; j < gameObjects.Length ; j++ )
		{
			gameObjects[j].SendMessage( "LateReset", SendMessageOptions.DontRequireReceiver ) ;
		}
	}
}
