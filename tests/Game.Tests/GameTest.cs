using System;
using System.IO;
using UnityEngine;

// The engine stand-in is static, as Unity's player is: one scene at a time, so no test runs beside another.
[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Base of every test: a cleared engine with its own PlayerPrefs folder, and the objects a scene would hold.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Clear();
		Host.PersistentDataPath = Path.Combine( Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString( "N" ) );
	}

	public void Dispose()
	{
		Host.Clear();
		Directory.Delete( Host.PersistentDataPath, true );
	}

	/// <summary>The first scene's object as its scene file holds it (AppConfigManager, SceneLoader, ...), after one frame.</summary>
	protected static GameObject StartGame( string level = "main" )
	{
		GameObject main = Scenes.FirstScene( level );
		Host.Step();
		return main;
	}

	/// <summary>A new object with the given components, added in order.</summary>
	protected static GameObject Make( string name, params Type[] components )
	{
		GameObject go = new GameObject( name );
		foreach ( Type type in components )
		{
			go.AddComponent( type );
		}
		return go;
	}

	/// <summary>A new object under parent, at the parent's position.</summary>
	protected static GameObject Child( GameObject parent, string name, params Type[] components )
	{
		GameObject go = Make( name, components );
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}
