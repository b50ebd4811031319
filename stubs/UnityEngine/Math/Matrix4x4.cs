// Stand-in for the Unity 4 engine's math types: Matrix4x4.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		// Column-major index: row + column * 4.
		public float this[int index]
		{
			get
			{
				switch( index )
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException( "Invalid matrix index!" );
				}
			}
			set
			{
				switch( index )
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException( "Invalid matrix index!" );
				}
			}
		}

		// Translation * Rotation * Scale.
		public static Matrix4x4 TRS( Vector3 pos, Quaternion q, Vector3 s )
		{
			Vector3 cx = q * new Vector3( s.x, 0f, 0f );
			Vector3 cy = q * new Vector3( 0f, s.y, 0f );
			Vector3 cz = q * new Vector3( 0f, 0f, s.z );
			Matrix4x4 m = new Matrix4x4();
			m.m00 = cx.x; m.m10 = cx.y; m.m20 = cx.z;
			m.m01 = cy.x; m.m11 = cy.y; m.m21 = cy.z;
			m.m02 = cz.x; m.m12 = cz.y; m.m22 = cz.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		public Vector3 MultiplyPoint( Vector3 v )
		{
			Vector3 r = MultiplyPoint3x4( v );
			float w = m30 * v.x + m31 * v.y + m32 * v.z + m33;
			return r / w;
		}

		public Vector3 MultiplyPoint3x4( Vector3 v )
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23 );
		}

		public static Matrix4x4 operator *( Matrix4x4 a, Matrix4x4 b )
		{
			Matrix4x4 m = new Matrix4x4();
			for( int r = 0; r < 4; r++ )
			{
				for( int c = 0; c < 4; c++ )
				{
					m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
				}
			}
			return m;
		}

		public static Vector4 operator *( Matrix4x4 a, Vector4 v )
		{
			return new Vector4(
				a.m00 * v.x + a.m01 * v.y + a.m02 * v.z + a.m03 * v.w,
				a.m10 * v.x + a.m11 * v.y + a.m12 * v.z + a.m13 * v.w,
				a.m20 * v.x + a.m21 * v.y + a.m22 * v.z + a.m23 * v.w,
				a.m30 * v.x + a.m31 * v.y + a.m32 * v.z + a.m33 * v.w );
		}

		/// <summary>
		/// Each of the 16 elements is compared exactly here, so matrices that differ only by
		/// rounding compare unequal. Unity compares the four columns with Vector4 ==, which allows
		/// a small squared-distance tolerance.
		/// </summary>
		public static bool operator ==( Matrix4x4 a, Matrix4x4 b )
		{
			for( int i = 0; i < 16; i++ )
			{
				if( a[i] != b[i] )
					return false;
			}
			return true;
		}

		public static bool operator !=( Matrix4x4 a, Matrix4x4 b )
		{
			return !( a == b );
		}

		public override bool Equals( object other )
		{
			return other is Matrix4x4 && this == (Matrix4x4)other;
		}

		public override int GetHashCode()
		{
			int h = 0;
			for( int i = 0; i < 16; i++ )
				h = h * 31 ^ this[i].GetHashCode();
			return h;
		}

		public override string ToString()
		{
			string s = "";
			for( int r = 0; r < 4; r++ )
				s += string.Format( CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", this[r, 0], this[r, 1], this[r, 2], this[r, 3] );
			return s;
		}
	}
}
