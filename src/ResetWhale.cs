/*
 * Records the object's world and local positions at start and puts both back on the LateReset
 * message.
 */
using UnityEngine;

public class ResetWhale : GameScript
{
	protected Vector3 initialPosition = Vector3.zero ;
	protected Vector3 initialLocalPosition = Vector3.zero ;

	// Use this for initialization
	protected void Start ()
	{
		initialPosition = gameObject.transform.position ;
		initialLocalPosition = gameObject.transform.localPosition ;
		Debug.Log( gameObject.name + ": " + initialPosition + ", " + initialLocalPosition ) ;
	}

	protected void LateReset()
	{
		gameObject.transform.position = initialPosition ;
		// Set after position, so the local position relative to the current parent decides where
		// the object ends up.
		gameObject.transform.localPosition = initialLocalPosition ;
		Debug.Log( "Reset: " + gameObject.name + ": " + initialPosition + ", " + initialLocalPosition ) ;
	}
}
