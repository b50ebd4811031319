// Stand-in for iTween's event component (iTweenEvent): a named tween kept on an object, started
// by Play(). `type` says which iTween function plays it and `values` holds its Hash keys (see
// iTween.cs for the keys read).
using System.Collections;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public enum TweenType
	{
		MoveTo,
		MoveBy,
		RotateTo,
		RotateBy,
		ValueTo
	}

	public string tweenName = string.Empty;
	public TweenType type = TweenType.MoveTo;
	public Hashtable values = new Hashtable();

	/// <summary>
	/// Starts the tween on this object.
	/// </summary>
	public void Play()
	{
		Hashtable args = new Hashtable( values );
		switch ( type )
		{
		case TweenType.MoveTo:
			iTween.MoveTo( gameObject, args );
			break;
		case TweenType.MoveBy:
			iTween.MoveBy( gameObject, args );
			break;
		case TweenType.RotateTo:
			iTween.RotateTo( gameObject, args );
			break;
		case TweenType.RotateBy:
			iTween.RotateBy( gameObject, args );
			break;
		case TweenType.ValueTo:
			iTween.ValueTo( gameObject, args );
			break;
		}
	}
}
