// Stand-in for the Unity 4 engine: Object, the base of every engine object (fake null, Instantiate, Destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceID = 1;

		private int m_InstanceID;
		private string m_Name = "";
		internal bool m_Destroyed;

		public Object()
		{
			m_InstanceID = s_NextInstanceID++;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName( value ); }
		}

		internal virtual string GetName()
		{
			return m_Name;
		}

		internal virtual void SetName( string value )
		{
			m_Name = value;
		}

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		// A destroyed object compares equal to null, as in the engine.
		private static bool IsNull( Object o )
		{
			return ReferenceEquals( o, null ) || o.m_Destroyed;
		}

		public static bool operator ==( Object x, Object y )
		{
			bool xNull = IsNull( x );
			bool yNull = IsNull( y );
			if ( xNull || yNull )
			{
				return xNull && yNull;
			}
			return ReferenceEquals( x, y );
		}

		public static bool operator !=( Object x, Object y )
		{
			return !( x == y );
		}

		public static implicit operator bool( Object exists )
		{
			return !IsNull( exists );
		}

		public override bool Equals( object other )
		{
			if ( other != null && !( other is Object ) )
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate( Object original )
		{
			if ( IsNull( original ) )
			{
				throw new ArgumentException( "The Object you want to instantiate is null." );
			}
			GameObject go = original as GameObject;
			if ( go != null )
			{
				return Engine.CloneTree( go, null );
			}
			Component comp = original as Component;
			if ( comp != null )
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>( ReferenceEqualityComparer.Instance );
				Engine.CloneTree( comp.gameObject, map );
				return map[comp];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.m_InstanceID = s_NextInstanceID++;
			copy.name = original.name + "(Clone)";
			copy.OnObjectCloned( original );
			return copy;
		}

		// Called on a copy made by Instantiate, for parts that must not be shared with the original.
		internal virtual void OnObjectCloned( Object original )
		{
		}

		// Destroyed at the end of the frame.
		public static void Destroy( Object obj )
		{
			Engine.ScheduleDestroy( obj );
		}

		public static void DestroyObject( Object obj )
		{
			Engine.ScheduleDestroy( obj );
		}

		public static void DontDestroyOnLoad( Object target )
		{
			GameObject go = target as GameObject;
			Component comp = target as Component;
			if ( comp != null )
			{
				go = comp.gameObject;
			}
			if ( go != null )
			{
				go.m_DontDestroyOnLoad = true;
			}
		}

		// Active objects only; the array has the asked element type, e.g. a GameObject[].
		public static Object[] FindObjectsOfType( Type type )
		{
			List<Object> found = Engine.FindObjects( type );
			Array result = Array.CreateInstance( type, found.Count );
			for ( int i = 0; i < found.Count; i++ )
			{
				result.SetValue( found[i], i );
			}
			return (Object[])result;
		}

		public static Object FindObjectOfType( Type type )
		{
			List<Object> found = Engine.FindObjects( type );
			return found.Count > 0 ? found[0] : null;
		}
	}
}
