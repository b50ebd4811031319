using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens a GUIObject's Scale from m_propertyFrom to m_propertyTo over m_duration seconds. Play
/// marks the tween pending; on its next Update the object gets OnGUITweenStart( this ), and then,
/// each frame while playing, OnGUITweenUpdate( object[] { this, amount } ) with amount going from 0
/// to 1. Every tween on the object hears these, so each handler acts only when it is the source.
/// Subclasses override the two handlers to tween something else.
/// </summary>
public class TweenGUIObject : MonoBehaviour
{
	public static List<TweenGUIObject> tweenGUIList = new List<TweenGUIObject>();

	public GUIObject guiObject;
	public string m_name = string.Empty;
	public float m_duration = 1f;
	public bool m_useCurrentValue;
	public Vector2 m_propertyFrom = new Vector2( 1f, 1f );
	public Vector2 m_propertyTo = new Vector2( 1f, 1f );

	protected bool m_pendingStart;
	private float m_startTime;

	public string Name
	{
		get { return m_name; }
	}

	public bool IsPlaying { get; protected set; }

	/// <summary>
	/// The target defaults to the GUIObject on this object.
	/// </summary>
	protected virtual void Start()
	{
		if ( guiObject == null )
		{
			guiObject = GetComponent<GUIObject>();
		}
		tweenGUIList.Add( this );
	}

	public void Play()
	{
		StopOtherTweens();
		m_pendingStart = true;
	}

	public void Stop()
	{
		m_pendingStart = false;
		IsPlaying = false;
	}

	/// <summary>
	/// Stops the other tweens playing on this object, since they would work on the same property.
	/// </summary>
	protected virtual void StopOtherTweens()
	{
		foreach ( TweenGUIObject tween in tweenGUIList )
		{
			if ( tween != null && tween != this && tween.gameObject == gameObject && tween.IsPlaying )
			{
				tween.Stop();
			}
		}
	}

	protected void Update()
	{
		if ( m_pendingStart )
		{
			m_startTime = Time.time;
			SendMessage( "OnGUITweenStart", this, SendMessageOptions.DontRequireReceiver );
		}
		if ( IsPlaying )
		{
			float amount = Mathf.Clamp01( ( Time.time - m_startTime ) / m_duration );
			SendMessage( "OnGUITweenUpdate", new object[] { this, amount }, SendMessageOptions.DontRequireReceiver );
			if ( amount >= 1f )
			{
				IsPlaying = false;
				SendMessage( "OnAnimEnd", Name, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	protected virtual void OnGUITweenStart( object source )
	{
		if ( this != source )
		{
			return;
		}
		m_pendingStart = false;
		IsPlaying = true;
		if ( m_useCurrentValue )
		{
			m_propertyFrom = guiObject.Scale;
		}
		guiObject.Scale = m_propertyFrom;
		SendMessage( "OnAnimStart", Name, SendMessageOptions.DontRequireReceiver );
	}

	protected virtual void OnGUITweenUpdate( object paramArray )
	{
		if ( this != ( (object[])paramArray )[0] )
		{
			return;
		}
		float amount = (float)( (object[])paramArray )[1];
		guiObject.Scale = new Vector2( Mathf.Lerp( m_propertyFrom.x, m_propertyTo.x, amount ), Mathf.Lerp( m_propertyFrom.y, m_propertyTo.y, amount ) );
	}
}
