// Stand-in for the Unity 4 engine: Transform (local position/rotation/scale in a parent/child hierarchy).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint( m_LocalPosition ); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint( value ); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse( m_Parent.rotation ) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler( value ); }
		}

		internal Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale( m_Parent.lossyScale, m_LocalScale ); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Unity 4: setting the parent keeps the world position, rotation and (as far as it can) scale.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				SetParentKeepLocal( value );
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
				m_LocalScale = new Vector3( Divide( worldScale.x, parentScale.x ), Divide( worldScale.y, parentScale.y ), Divide( worldScale.z, parentScale.z ) );
				Engine.RefreshActive( m_GameObject );
			}
		}

		internal void SetParentKeepLocal( Transform value )
		{
			if ( m_Parent != null )
			{
				m_Parent.m_Children.Remove( this );
			}
			m_Parent = value;
			if ( value != null )
			{
				value.m_Children.Add( this );
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public int GetChildCount()
		{
			return m_Children.Count;
		}

		public Transform GetChild( int index )
		{
			return m_Children[index];
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates a copy of the child list taken at this call, so children reparented
			// inside a foreach are still each visited once; the engine walks its live children by
			// index, where reparenting during the loop can skip some.
			return m_Children.ToArray().GetEnumerator();
		}

		public Vector3 TransformPoint( Vector3 position )
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale( m_LocalScale, position );
			return m_Parent == null ? p : m_Parent.TransformPoint( p );
		}

		public Vector3 InverseTransformPoint( Vector3 position )
		{
			Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint( position );
			p = Quaternion.Inverse( m_LocalRotation ) * ( p - m_LocalPosition );
			return new Vector3( Divide( p.x, m_LocalScale.x ), Divide( p.y, m_LocalScale.y ), Divide( p.z, m_LocalScale.z ) );
		}

		internal Vector3 TransformDirection( Vector3 direction )
		{
			return rotation * direction;
		}

		// Local space, as the engine's default.
		public void Rotate( Vector3 eulerAngles )
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler( eulerAngles );
		}

		public void Rotate( float xAngle, float yAngle, float zAngle )
		{
			Rotate( new Vector3( xAngle, yAngle, zAngle ) );
		}

		// Local space, as the engine's default.
		public void Translate( Vector3 translation )
		{
			position = position + TransformDirection( translation );
		}

		private static float Divide( float a, float b )
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
