using System;

/// <summary>
/// Loads assets by path under Resources.
/// </summary>
public class Asset
{
	public static UnityEngine.Object Load( string path, Type type )
	{
		return UnityEngine.Resources.Load( path, type );
	}
}
