// Stand-in for the Unity 4 engine's math types: Bounds.
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds( Vector3 center, Vector3 size )
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
			set { SetMinMax( value, max ); }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
			set { SetMinMax( min, value ); }
		}

		private void SetMinMax( Vector3 min, Vector3 max )
		{
			m_Extents = ( max - min ) * 0.5f;
			m_Center = min + m_Extents;
		}

		public bool Contains( Vector3 point )
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public void Encapsulate( Vector3 point )
		{
			Vector3 lo = min;
			Vector3 hi = max;
			SetMinMax(
				new Vector3( Mathf.Min( lo.x, point.x ), Mathf.Min( lo.y, point.y ), Mathf.Min( lo.z, point.z ) ),
				new Vector3( Mathf.Max( hi.x, point.x ), Mathf.Max( hi.y, point.y ), Mathf.Max( hi.z, point.z ) ) );
		}

		public void Encapsulate( Bounds bounds )
		{
			Encapsulate( bounds.min );
			Encapsulate( bounds.max );
		}

		public static bool operator ==( Bounds lhs, Bounds rhs )
		{
			return lhs.center == rhs.center && lhs.extents == rhs.extents;
		}

		public static bool operator !=( Bounds lhs, Bounds rhs )
		{
			return !( lhs == rhs );
		}

		public override bool Equals( object other )
		{
			if( !( other is Bounds ) )
				return false;
			Bounds b = (Bounds)other;
			return center.Equals( b.center ) && extents.Equals( b.extents );
		}

		public override int GetHashCode()
		{
			return center.GetHashCode() ^ extents.GetHashCode() << 2;
		}

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}
