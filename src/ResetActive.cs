/*
 * Handles the LateReset message by setting this object, the listed other objects, and optionally
 * all of their descendants to the single state resetActiveTo.
 */
using UnityEngine;

public class ResetActive : GameScript
{

	//what to do with this object:
	public bool affectThisObject = true ;
	public bool affectChildren = true ;

	//what to do with other objects:
	public bool affectOtherObjects = false ;
	public bool affectOtherObjectsChildren = false ;
	public GameObject[] otherObjects = null ;

	//what it will be set to on reset
	public bool resetActiveTo = false ;

	protected bool LateReset()
	{
		if ( affectThisObject )
		{
			if ( affectChildren )
			{
				resetChildren(this.gameObject) ;
			}
			this.gameObject.active = resetActiveTo ;
		}
		if ( affectOtherObjects && otherObjects != null)
		{
			for ( int i = 0; i < otherObjects.Length; ++i )
			{
				GameObject otherObject = otherObjects[i] ;
				if ( affectOtherObjectsChildren )
				{
					resetChildren(otherObject) ;
				}
				otherObject.active = resetActiveTo ;
			}
		}
		return true ;
	}

	/// <summary>
	/// Recurses into each child before setting it, so the deepest objects change first; the Unity
	/// bool check on child skips destroyed objects.
	/// </summary>
	private void resetChildren( GameObject parent )
	{
		for ( int i = 0; i < parent.transform.GetChildCount(); ++i )
		{
			GameObject child = parent.transform.GetChild( i ).gameObject ;
			if ( child )
			{
				resetChildren( child ) ;
				child.active = resetActiveTo ;
			}
		}
	}
}
