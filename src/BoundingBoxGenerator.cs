using UnityEngine;

public class BoundingBoxGenerator
{
	/// <summary>
	/// Fits box around points given in space's local coordinates. The box is sized in its own
	/// object's local coordinates, so it must sit on space's object (as CollectablePath adds it).
	/// </summary>
	public static void GenerateBoxCollider( BoxCollider box, Vector3[] points, Transform space )
	{
		Vector3 min = points[0] ;
		Vector3 max = points[0] ;
		for ( int i = 1 ; i < points.Length ; i++ )
		{
			min = new Vector3( Mathf.Min( min.x, points[i].x ), Mathf.Min( min.y, points[i].y ), Mathf.Min( min.z, points[i].z ) ) ;
			max = new Vector3( Mathf.Max( max.x, points[i].x ), Mathf.Max( max.y, points[i].y ), Mathf.Max( max.z, points[i].z ) ) ;
		}

		box.center = ( min + max ) / 2f ;
		box.size = max - min ;
	}
}
