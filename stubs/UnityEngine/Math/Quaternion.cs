// Stand-in for the Unity 4 engine's math types: Quaternion.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

		// Degrees; Unity's order: rotate about z, then x, then y.
		public Vector3 eulerAngles
		{
			get
			{
				double xx = x, yy = y, zz = z, ww = w;
				double n = xx * xx + yy * yy + zz * zz + ww * ww;
				double s = n > 0.0 ? 2.0 / n : 0.0;
				double m00 = 1.0 - s * ( yy * yy + zz * zz );
				double m02 = s * ( xx * zz + ww * yy );
				double m10 = s * ( xx * yy + ww * zz );
				double m11 = 1.0 - s * ( xx * xx + zz * zz );
				double m12 = s * ( yy * zz - ww * xx );
				double m20 = s * ( xx * zz - ww * yy );
				double m22 = 1.0 - s * ( xx * xx + yy * yy );
				double ex, ey, ez;
				if( m12 < -0.999999 || m12 > 0.999999 )
				{
					ex = m12 < 0.0 ? Math.PI * 0.5 : -Math.PI * 0.5;
					ey = Math.Atan2( -m20, m00 );
					ez = 0.0;
				}
				else
				{
					ex = Math.Asin( -m12 );
					ey = Math.Atan2( m02, m22 );
					ez = Math.Atan2( m10, m11 );
				}
				return new Vector3( WrapDegrees( ex ), WrapDegrees( ey ), WrapDegrees( ez ) );
			}
			set
			{
				this = Euler( value );
			}
		}

		private static float WrapDegrees( double radians )
		{
			double d = radians * ( 180.0 / Math.PI );
			d = d % 360.0;
			if( d <= 0.0 )
				d += 360.0;
			float f = (float)d;
			return f >= 360f ? 0f : f;
		}

		public static Quaternion Euler( float x, float y, float z )
		{
			return AxisRotation( 0, y ) * AxisRotation( 1, x ) * AxisRotation( 2, z );
		}

		public static Quaternion Euler( Vector3 euler )
		{
			return Euler( euler.x, euler.y, euler.z );
		}

		// axis: 0 = y, 1 = x, 2 = z.
		private static Quaternion AxisRotation( int axis, float degrees )
		{
			double half = degrees * ( Math.PI / 360.0 );
			float s = (float)Math.Sin( half );
			float c = (float)Math.Cos( half );
			switch( axis )
			{
				case 0: return new Quaternion( 0f, s, 0f, c );
				case 1: return new Quaternion( s, 0f, 0f, c );
				default: return new Quaternion( 0f, 0f, s, c );
			}
		}

		public static Quaternion AngleAxis( float angle, Vector3 axis )
		{
			double mag = Math.Sqrt( (double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z );
			if( mag < 1E-06 )
				return identity;
			double half = angle * ( Math.PI / 360.0 );
			double s = Math.Sin( half ) / mag;
			return new Quaternion( (float)( axis.x * s ), (float)( axis.y * s ), (float)( axis.z * s ), (float)Math.Cos( half ) );
		}

		public static Quaternion FromToRotation( Vector3 fromDirection, Vector3 toDirection )
		{
			Vector3 from = fromDirection.normalized;
			Vector3 to = toDirection.normalized;
			if( from.sqrMagnitude == 0f || to.sqrMagnitude == 0f )
				return identity;
			float d = Vector3.Dot( from, to );
			if( d >= 0.999999f )
				return identity;
			if( d <= -0.999999f )
			{
				Vector3 axis = Vector3.Cross( Vector3.right, from );
				if( axis.sqrMagnitude < 1E-06f )
					axis = Vector3.Cross( Vector3.up, from );
				return AngleAxis( 180f, axis );
			}
			Vector3 c = Vector3.Cross( from, to );
			float s = (float)Math.Sqrt( ( 1.0 + d ) * 2.0 );
			return Normalized( new Quaternion( c.x / s, c.y / s, c.z / s, s * 0.5f ) );
		}

		public static Quaternion LookRotation( Vector3 forward )
		{
			return LookRotation( forward, Vector3.up );
		}

		public static Quaternion LookRotation( Vector3 forward, Vector3 upwards )
		{
			Vector3 f = forward.normalized;
			// A zero forward vector gives identity here with no message. Unity also returns
			// identity, but it logs that the look rotation viewing vector is zero.
			if( f.sqrMagnitude == 0f )
				return identity;
			Vector3 r = Vector3.Cross( upwards, f );
			if( r.sqrMagnitude < 1E-12f )
				return FromToRotation( Vector3.forward, f );
			r = r.normalized;
			Vector3 u = Vector3.Cross( f, r );
			return FromBasis( r, u, f );
		}

		// Rotation whose matrix has the given columns.
		private static Quaternion FromBasis( Vector3 c0, Vector3 c1, Vector3 c2 )
		{
			double m00 = c0.x, m10 = c0.y, m20 = c0.z;
			double m01 = c1.x, m11 = c1.y, m21 = c1.z;
			double m02 = c2.x, m12 = c2.y, m22 = c2.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw, s;
			if( trace > 0.0 )
			{
				s = Math.Sqrt( trace + 1.0 ) * 2.0;
				qw = 0.25 * s;
				qx = ( m21 - m12 ) / s;
				qy = ( m02 - m20 ) / s;
				qz = ( m10 - m01 ) / s;
			}
			else if( m00 > m11 && m00 > m22 )
			{
				s = Math.Sqrt( 1.0 + m00 - m11 - m22 ) * 2.0;
				qw = ( m21 - m12 ) / s;
				qx = 0.25 * s;
				qy = ( m01 + m10 ) / s;
				qz = ( m02 + m20 ) / s;
			}
			else if( m11 > m22 )
			{
				s = Math.Sqrt( 1.0 + m11 - m00 - m22 ) * 2.0;
				qw = ( m02 - m20 ) / s;
				qx = ( m01 + m10 ) / s;
				qy = 0.25 * s;
				qz = ( m12 + m21 ) / s;
			}
			else
			{
				s = Math.Sqrt( 1.0 + m22 - m00 - m11 ) * 2.0;
				qw = ( m10 - m01 ) / s;
				qx = ( m02 + m20 ) / s;
				qy = ( m12 + m21 ) / s;
				qz = 0.25 * s;
			}
			return Normalized( new Quaternion( (float)qx, (float)qy, (float)qz, (float)qw ) );
		}

		private static float Dot( Quaternion a, Quaternion b )
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		private static Quaternion Normalized( Quaternion q )
		{
			double mag = Math.Sqrt( (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w );
			if( mag < 1E-12 )
				return identity;
			return new Quaternion( (float)( q.x / mag ), (float)( q.y / mag ), (float)( q.z / mag ), (float)( q.w / mag ) );
		}

		public static Quaternion Slerp( Quaternion from, Quaternion to, float t )
		{
			t = Mathf.Clamp01( t );
			double d = Dot( from, to );
			if( d < 0.0 )
			{
				to = new Quaternion( -to.x, -to.y, -to.z, -to.w );
				d = -d;
			}
			double wa, wb;
			if( d > 0.9995 )
			{
				wa = 1.0 - t;
				wb = t;
			}
			else
			{
				double theta = Math.Acos( d );
				double sin = Math.Sin( theta );
				wa = Math.Sin( ( 1.0 - t ) * theta ) / sin;
				wb = Math.Sin( t * theta ) / sin;
			}
			return Normalized( new Quaternion(
				(float)( from.x * wa + to.x * wb ),
				(float)( from.y * wa + to.y * wb ),
				(float)( from.z * wa + to.z * wb ),
				(float)( from.w * wa + to.w * wb ) ) );
		}

		public static Quaternion Lerp( Quaternion from, Quaternion to, float t )
		{
			t = Mathf.Clamp01( t );
			float sign = Dot( from, to ) < 0f ? -1f : 1f;
			float wa = 1f - t;
			float wb = t * sign;
			return Normalized( new Quaternion(
				from.x * wa + to.x * wb,
				from.y * wa + to.y * wb,
				from.z * wa + to.z * wb,
				from.w * wa + to.w * wb ) );
		}

		public static float Angle( Quaternion a, Quaternion b )
		{
			float d = Dot( a, b );
			return (float)Math.Acos( Math.Min( Math.Abs( d ), 1f ) ) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion RotateTowards( Quaternion from, Quaternion to, float maxDegreesDelta )
		{
			float angle = Angle( from, to );
			// Slerp clamps the fraction to the range 0 to 1, so a negative maxDegreesDelta leaves
			// the result at from. Unity instead rotates away from the target for negative values,
			// until it reaches the opposite rotation.
			return angle == 0f ? to : Slerp( from, to, maxDegreesDelta / angle );
		}

		public static Quaternion Inverse( Quaternion rotation )
		{
			float n = Dot( rotation, rotation );
			if( n == 0f )
				return rotation;
			return new Quaternion( -rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n );
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion rotation, Vector3 point )
		{
			Vector3 q = new Vector3( rotation.x, rotation.y, rotation.z );
			Vector3 t = 2f * Vector3.Cross( q, point );
			return point + rotation.w * t + Vector3.Cross( q, t );
		}

		public static bool operator ==( Quaternion a, Quaternion b )
		{
			return Dot( a, b ) > 0.999999f;
		}

		public static bool operator !=( Quaternion a, Quaternion b )
		{
			return !( a == b );
		}

		public override bool Equals( object other )
		{
			if( !( other is Quaternion ) )
				return false;
			Quaternion q = (Quaternion)other;
			return x.Equals( q.x ) && y.Equals( q.y ) && z.Equals( q.z ) && w.Equals( q.w );
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1;
		}

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w );
		}
	}
}
