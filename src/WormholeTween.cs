using UnityEngine;

/// <summary>
/// A PathTween along the wormhole's path, which Wormhole rewrites in GlobalVars "wormholePath" as
/// the stream bends; the path is read again every frame, so the object follows the bends.
/// </summary>
public class WormholeTween : PathTween
{
	protected override void Update()
	{
		path = ( Vector3[] )GlobalVars.GetVariable( "wormholePath" ) ;
		// No path until the Wormhole has made one.
		if ( path != null )
		{
			base.Update() ;
		}
	}
}
