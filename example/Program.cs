using UnityEngine;

public static class Program
{
	public static void Main( string[] args )
	{
		Scenes.FirstScene( "main" );
		Host.Run( 10 );
		Debug.Log( "Scene: " + Application.loadedLevelName );
	}
}
