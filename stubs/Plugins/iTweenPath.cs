// Stand-in for iTween's path component (iTweenPath), as the game's scripts use it: the path's
// nodes, kept relative to the object, and the same nodes in world space.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>
	/// The nodes in world space: transform.TransformPoint of each node, taken at the time of the call.
	/// </summary>
	public List<Vector3> transformedNodes
	{
		get
		{
			List<Vector3> points = new List<Vector3>( nodes.Count );
			foreach ( Vector3 node in nodes )
			{
				points.Add( transform.TransformPoint( node ) );
			}
			return points;
		}
	}
}
