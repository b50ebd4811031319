// Stand-in for the iTween tweening plug-in (class iTween, a MonoBehaviour).
//
// MoveTo, MoveBy, RotateTo, RotateBy and ValueTo each add an iTween component to the target
// object. Its Update advances the tween by Time.deltaTime (by real time with "ignoretimescale")
// until "time" has passed, sending "onupdate" every frame and "oncomplete" at the end, and then
// the component removes itself. A disabled (enabled = false) or paused iTween does not advance.
//
// Hash keys read:
//   every tween: name, time (default 1 second), speed (time = distance / speed), delay,
//                easetype (default linear), looptype (only none), ignoretimescale,
//                onupdate, onupdatetarget, onupdateparams,
//                oncomplete, oncompletetarget, oncompleteparams
//   MoveTo:      position (Vector3), or path (Vector3[]) with movetopath (default true: the
//                path starts at the object's position), islocal, orienttopath, looktime
//   MoveBy:      amount (Vector3, along the object's own axes)
//   RotateTo:    rotation (Vector3 euler angles), islocal
//   RotateBy:    amount (Vector3 in whole turns, about the object's own axes)
//   ValueTo:     from, to (float or Vector3); "onupdate" receives the current value
// A message goes to its target (default: the tweened object) through SendMessage with its params,
// or with none, and no receiver required.
//
// PointOnPath/PutOnPath: a Catmull-Rom curve through the nodes, percent 0..1 over the whole path.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutSine,
		easeInOutSine,
		easeOutBack,
		easeInOutBack
	}

	public enum LoopType
	{
		none
	}

	private enum TweenMethod
	{
		MoveTo,
		MoveBy,
		RotateTo,
		RotateBy,
		ValueTo
	}

	// Tweens started and not yet finished, for Pause, Resume and StopByName.
	private static List<iTween> tweens = new List<iTween>();

	private TweenMethod method;
	private Hashtable args;
	private string tweenName;
	private float time;
	private float delay;
	private EaseType easeType;
	private bool isLocal;
	private bool useRealTime;
	private bool isPaused;
	private bool started;
	private bool finished;
	private float runningTime;
	private float lastRealTime;

	private Vector3[] path;
	private Vector3 startVector;
	private Vector3 endVector;
	// MoveBy/RotateBy: the part of the amount already applied.
	private Vector3 applied;
	private float startFloat;
	private float endFloat;
	private bool valueIsVector;
	private object currentValue;

	public static Hashtable Hash( params object[] args )
	{
		Hashtable table = new Hashtable();
		for ( int i = 0; i + 1 < args.Length; i += 2 )
		{
			table[ args[ i ] ] = args[ i + 1 ];
		}
		return table;
	}

	public static void MoveTo( GameObject target, Hashtable args )
	{
		Launch( target, args, TweenMethod.MoveTo );
	}

	public static void MoveBy( GameObject target, Hashtable args )
	{
		Launch( target, args, TweenMethod.MoveBy );
	}

	public static void RotateTo( GameObject target, Hashtable args )
	{
		Launch( target, args, TweenMethod.RotateTo );
	}

	public static void RotateBy( GameObject target, Hashtable args )
	{
		Launch( target, args, TweenMethod.RotateBy );
	}

	public static void ValueTo( GameObject target, Hashtable args )
	{
		Launch( target, args, TweenMethod.ValueTo );
	}

	public static void Pause()
	{
		foreach ( iTween tween in Running() )
		{
			tween.isPaused = true;
		}
	}

	public static void Resume()
	{
		foreach ( iTween tween in Running() )
		{
			tween.isPaused = false;
		}
	}

	/// <summary>
	/// Resumes the tweens on target and, with includechildren, on every object below it.
	/// </summary>
	public static void Resume( GameObject target, bool includechildren )
	{
		foreach ( iTween tween in Running() )
		{
			if ( tween.gameObject == target )
			{
				tween.isPaused = false;
			}
			else if ( includechildren )
			{
				for ( Transform t = tween.transform.parent; t != null; t = t.parent )
				{
					if ( t == target.transform )
					{
						tween.isPaused = false;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Stops and removes every tween started with this "name".
	/// </summary>
	public static void StopByName( string name )
	{
		foreach ( iTween tween in Running() )
		{
			if ( tween.tweenName == name )
			{
				tween.finished = true;
				tweens.Remove( tween );
				Destroy( tween );
			}
		}
	}

	public static void PutOnPath( GameObject target, Vector3[] path, float percent )
	{
		target.transform.position = PointOnPath( path, percent );
	}

	/// <summary>
	/// The point at percent (0 first node, 1 last node) of a Catmull-Rom curve through the nodes.
	/// </summary>
	public static Vector3 PointOnPath( Vector3[] path, float percent )
	{
		// Control points: the nodes, with one more point mirrored beyond each end.
		int last = path.Length - 1;
		Vector3[] points = new Vector3[ path.Length + 2 ];
		Array.Copy( path, 0, points, 1, path.Length );
		points[ 0 ] = path[ 0 ] + ( path[ 0 ] - path[ 1 ] );
		points[ points.Length - 1 ] = path[ last ] + ( path[ last ] - path[ last - 1 ] );

		int sections = last;
		int current = Mathf.Clamp( Mathf.FloorToInt( percent * sections ), 0, sections - 1 );
		float u = percent * sections - current;
		Vector3 a = points[ current ];
		Vector3 b = points[ current + 1 ];
		Vector3 c = points[ current + 2 ];
		Vector3 d = points[ current + 3 ];
		return 0.5f * ( ( -a + 3f * b - 3f * c + d ) * ( u * u * u )
			+ ( 2f * a - 5f * b + 4f * c - d ) * ( u * u )
			+ ( -a + c ) * u
			+ 2f * b );
	}

	private static void Launch( GameObject target, Hashtable args, TweenMethod method )
	{
		iTween tween = target.AddComponent<iTween>();
		tween.method = method;
		tween.args = args;
		tween.tweenName = args[ "name" ] as string;
		tween.time = args.Contains( "time" ) ? Convert.ToSingle( args[ "time" ] ) : 1f;
		tween.delay = args.Contains( "delay" ) ? Convert.ToSingle( args[ "delay" ] ) : 0f;
		tween.easeType = args.Contains( "easetype" ) ? (EaseType)args[ "easetype" ] : EaseType.linear;
		tween.isLocal = args.Contains( "islocal" ) && (bool)args[ "islocal" ];
		tween.useRealTime = args.Contains( "ignoretimescale" ) && (bool)args[ "ignoretimescale" ];
		tween.lastRealTime = Time.realtimeSinceStartup;
		tweens.Add( tween );
	}

	private static iTween[] Running()
	{
		tweens.RemoveAll( delegate( iTween tween ) { return tween == null; } );
		return tweens.ToArray();
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float deltaTime = useRealTime ? now - lastRealTime : Time.deltaTime;
		lastRealTime = now;
		if ( isPaused || finished || args == null )
		{
			return;
		}

		runningTime += deltaTime;
		if ( runningTime < delay )
		{
			return;
		}
		if ( !started )
		{
			started = true;
			Begin();
		}

		float percentage = time > 0f ? Mathf.Clamp01( ( runningTime - delay ) / time ) : 1f;
		Apply( Ease( percentage ), deltaTime );
		SendCallback( "onupdate" );
		if ( percentage >= 1f && !finished )
		{
			finished = true;
			tweens.Remove( this );
			SendCallback( "oncomplete" );
			Destroy( this );
		}
	}

	void OnDestroy()
	{
		tweens.Remove( this );
	}

	// Takes the start values when the tween starts running (after its delay).
	private void Begin()
	{
		float distance = 0f;
		switch ( method )
		{
		case TweenMethod.MoveTo:
			if ( args.Contains( "path" ) )
			{
				Vector3[] nodes = (Vector3[])args[ "path" ];
				if ( !args.Contains( "movetopath" ) || (bool)args[ "movetopath" ] )
				{
					path = new Vector3[ nodes.Length + 1 ];
					path[ 0 ] = GetPosition();
					Array.Copy( nodes, 0, path, 1, nodes.Length );
				}
				else
				{
					path = nodes;
				}
				distance = PathLength( path );
			}
			else
			{
				startVector = GetPosition();
				endVector = (Vector3)args[ "position" ];
				distance = ( endVector - startVector ).magnitude;
			}
			break;
		case TweenMethod.MoveBy:
			endVector = (Vector3)args[ "amount" ];
			distance = endVector.magnitude;
			break;
		case TweenMethod.RotateTo:
			startVector = ( isLocal ? transform.localRotation : transform.rotation ).eulerAngles;
			endVector = (Vector3)args[ "rotation" ];
			// Each angle turns the shorter way round.
			for ( int i = 0; i < 3; i++ )
			{
				float turn = ( ( endVector[ i ] - startVector[ i ] ) % 360f + 540f ) % 360f - 180f;
				endVector[ i ] = startVector[ i ] + turn;
			}
			distance = ( endVector - startVector ).magnitude;
			break;
		case TweenMethod.RotateBy:
			endVector = (Vector3)args[ "amount" ] * 360f;
			distance = endVector.magnitude;
			break;
		case TweenMethod.ValueTo:
			valueIsVector = args[ "from" ] is Vector3;
			if ( valueIsVector )
			{
				startVector = (Vector3)args[ "from" ];
				endVector = (Vector3)args[ "to" ];
				distance = ( endVector - startVector ).magnitude;
			}
			else
			{
				startFloat = Convert.ToSingle( args[ "from" ] );
				endFloat = Convert.ToSingle( args[ "to" ] );
				distance = Mathf.Abs( endFloat - startFloat );
			}
			break;
		}
		if ( args.Contains( "speed" ) )
		{
			time = distance / Convert.ToSingle( args[ "speed" ] );
		}
	}

	// Sets the tweened values for the eased fraction.
	private void Apply( float eased, float deltaTime )
	{
		switch ( method )
		{
		case TweenMethod.MoveTo:
			Vector3 previous = transform.position;
			SetPosition( path != null ? PointOnPath( path, eased ) : startVector + ( endVector - startVector ) * eased );
			if ( args.Contains( "orienttopath" ) && (bool)args[ "orienttopath" ] )
			{
				OrientTo( transform.position - previous, deltaTime );
			}
			break;
		case TweenMethod.MoveBy:
			Vector3 moved = endVector * eased;
			transform.position += transform.rotation * ( moved - applied );
			applied = moved;
			break;
		case TweenMethod.RotateTo:
			Quaternion rotation = Quaternion.Euler( startVector + ( endVector - startVector ) * eased );
			if ( isLocal )
			{
				transform.localRotation = rotation;
			}
			else
			{
				transform.rotation = rotation;
			}
			break;
		case TweenMethod.RotateBy:
			Vector3 turned = endVector * eased;
			transform.Rotate( turned - applied );
			applied = turned;
			break;
		case TweenMethod.ValueTo:
			if ( valueIsVector )
			{
				currentValue = startVector + ( endVector - startVector ) * eased;
			}
			else
			{
				currentValue = startFloat + ( endFloat - startFloat ) * eased;
			}
			break;
		}
	}

	// Turns the object to face its direction of motion, over "looktime" seconds when given.
	private void OrientTo( Vector3 direction, float deltaTime )
	{
		if ( direction == Vector3.zero )
		{
			return;
		}
		Quaternion look = Quaternion.LookRotation( direction );
		float lookTime = args.Contains( "looktime" ) ? Convert.ToSingle( args[ "looktime" ] ) : 0f;
		transform.rotation = lookTime > 0f ? Quaternion.Slerp( transform.rotation, look, Mathf.Clamp01( deltaTime / lookTime ) ) : look;
	}

	private Vector3 GetPosition()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	private void SetPosition( Vector3 position )
	{
		if ( isLocal )
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	private void SendCallback( string key )
	{
		string methodName = args[ key ] as string;
		if ( methodName == null )
		{
			return;
		}
		GameObject target = args.Contains( key + "target" ) ? (GameObject)args[ key + "target" ] : gameObject;
		object param = ( method == TweenMethod.ValueTo && key == "onupdate" ) ? currentValue : args[ key + "params" ];
		if ( param == null )
		{
			target.SendMessage( methodName, SendMessageOptions.DontRequireReceiver );
		}
		else
		{
			target.SendMessage( methodName, param, SendMessageOptions.DontRequireReceiver );
		}
	}

	// Fraction of the way from start to end at fraction t of the time (Back types overshoot).
	private float Ease( float t )
	{
		switch ( easeType )
		{
		case EaseType.easeOutSine:
			return Mathf.Sin( t * Mathf.PI / 2f );
		case EaseType.easeInOutSine:
			return -0.5f * ( Mathf.Cos( Mathf.PI * t ) - 1f );
		case EaseType.easeOutBack:
			{
				const float s = 1.70158f;
				float u = t - 1f;
				return u * u * ( ( s + 1f ) * u + s ) + 1f;
			}
		case EaseType.easeInOutBack:
			{
				const float s = 1.70158f * 1.525f;
				float u = t * 2f;
				if ( u < 1f )
				{
					return 0.5f * ( u * u * ( ( s + 1f ) * u - s ) );
				}
				u -= 2f;
				return 0.5f * ( u * u * ( ( s + 1f ) * u + s ) + 2f );
			}
		default:
			return t;
		}
	}

	private static float PathLength( Vector3[] path )
	{
		int samples = path.Length * 20;
		float length = 0f;
		Vector3 previous = PointOnPath( path, 0f );
		for ( int i = 1; i <= samples; i++ )
		{
			Vector3 point = PointOnPath( path, (float)i / samples );
			length += ( point - previous ).magnitude;
			previous = point;
		}
		return length;
	}
}
