using UnityEngine;

public class ResetPosition : GameScript
{
	/// <summary>
	/// MinValue on all three axes marks an unset position, so another script can assign one before
	/// Start.
	/// </summary>
	public Vector3 initialPosition = new Vector3 (float.MinValue, float.MinValue, float.MinValue) ;
	
	protected void Start ()
	{
		// in case the reset position has not been set by another script call, get the gameobject's position
		if (initialPosition.x == float.MinValue && 
		    initialPosition.y == float.MinValue && 
		    initialPosition.z == float.MinValue)
		{	
			initialPosition = gameObject.transform.position ;
		}
	}

	public void Reset()
	{
		// With isScriptActive off, the object stays where it is.
		if ( isScriptActive )
		{
			gameObject.transform.position = initialPosition ;
		}
	}
}
