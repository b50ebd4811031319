/*
 * On the Reset message, sends the configured message name to this object and, when enabled, to
 * each listed other object; objects without a matching method are passed over.
 */
using UnityEngine;

public class ResetMessage : GameScript
{
	public string message = null ;

	public bool sendToSelf = true ;

	public bool sendToOthers = false ;
	public GameObject[] others = null ;

	protected void Reset()
	{
		if ( sendToSelf )
		{
			gameObject.SendMessage ( message, SendMessageOptions.DontRequireReceiver ) ;
		}
		if ( sendToOthers && others != null )
		{
			for ( int i = 0 ; i < others.Length ; ++i )
			{
				others[i].SendMessage( message, SendMessageOptions.DontRequireReceiver ) ;
			}
		}
	}
}
