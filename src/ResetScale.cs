/*
 * On Reset, poses the "celebration_cap" clip's first frame, then sets the local scale.
 */
using UnityEngine;

public class ResetScale : GameScript 
{
	public Vector3 resetToScale = Vector3.one ;

	protected bool Reset()
	{
		gameObject.SampleAnimation( gameObject.animation.GetClip( "celebration_cap" ), 0 ) ;
		Debug.Log( "Scale reset on " + gameObject.name ) ;
		// Comes after the sampling so this scale replaces any scale that frame applied.
		gameObject.transform.localScale = resetToScale ;
		return true ;
	}
}
