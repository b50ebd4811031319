/*
 * Pins this object at fraction percent along a Vector3 path read from GlobalVars under pathName.
 * It does this at Start and, if continuous, every frame, so path changes are followed; a null path
 * leaves it in place.
 */
using UnityEngine;

public class AttachToPath : GameScript {

	public string pathName = string.Empty;
	public float percent = 0;
	private Vector3[] path;
	public bool continuous = true;
	// Use this for initialization
	void Start () {
		path = (Vector3[])GlobalVars.GetVariable( pathName ) ;
		if( path != null )
		{
			transform.position = iTween.PointOnPath( path, percent );
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( continuous ) 
		{
			path = (Vector3[])GlobalVars.GetVariable( pathName );
			if( path != null )
			{
				transform.position = iTween.PointOnPath( path, percent );
			}
		}
	}
}
