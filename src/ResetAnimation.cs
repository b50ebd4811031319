/*
 * On the Reset message, stops the object's animation, poses it at the start of each listed clip
 * and replays the default clip if it plays automatically; without an Animation nothing happens.
 */
using UnityEngine;

public class ResetAnimation : GameScript
{
	public string[] clipsToReset = null ;
	
	// Use this for initialization
	protected void Start ()
	{
	}
	
	// Update is called once per frame
	protected void Update ()
	{
	}

	protected bool Reset()
	{
		if( gameObject.animation )
		{
			if( gameObject.animation.isPlaying )
			{
				gameObject.animation.Stop() ;
			}

			if ( clipsToReset != null)
			{
				for ( int i = 0 ; i < clipsToReset.Length ; i++ )
				{
					AnimationClip clipToReset = gameObject.animation.GetClip( clipsToReset[i] ) ;
					if ( clipToReset != null)
					{
						// Sampling at time 0 applies the clip's first-frame pose at once without
						// playing it.
						gameObject.SampleAnimation( clipToReset, 0 ) ;
					}
					else
					{
						Debug.LogWarning( "Specified AnimationClip could not be found: " + clipsToReset[i] + " on object: " + gameObject.name ) ;
					}
				}
			}
			
			if( gameObject.animation.playAutomatically )
			{
				gameObject.animation.Play() ;
			}
		}
		return true ;
	}
}
