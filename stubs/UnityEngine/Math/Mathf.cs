// Stand-in for the Unity 4 engine's math types: Mathf.
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		public const float PI = 3.14159274f;
		public const float Deg2Rad = 0.0174532924f;
		public const float Rad2Deg = 57.29578f;
		public const float Infinity = float.PositiveInfinity;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int Abs( int value ) { return Math.Abs( value ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Tan( float f ) { return (float)Math.Tan( f ); }
		public static float Acos( float f ) { return (float)Math.Acos( f ); }
		public static float Asin( float f ) { return (float)Math.Asin( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float Sqrt( float f ) { return (float)Math.Sqrt( f ); }
		public static float Pow( float f, float p ) { return (float)Math.Pow( f, p ); }

		public static float Sign( float f )
		{
			return f >= 0f ? 1f : -1f;
		}

		public static float Clamp( float value, float min, float max )
		{
			if( value < min )
				value = min;
			else if( value > max )
				value = max;
			return value;
		}

		public static int Clamp( int value, int min, int max )
		{
			if( value < min )
				value = min;
			else if( value > max )
				value = max;
			return value;
		}

		public static float Clamp01( float value )
		{
			return Clamp( value, 0f, 1f );
		}

		public static float Lerp( float from, float to, float t )
		{
			return from + ( to - from ) * Clamp01( t );
		}

		public static float LerpAngle( float a, float b, float t )
		{
			float delta = Repeat( b - a, 360f );
			if( delta > 180f )
				delta -= 360f;
			return a + delta * Clamp01( t );
		}

		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static int Min( int a, int b ) { return a < b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int Max( int a, int b ) { return a > b ? a : b; }

		public static float Min( params float[] values )
		{
			if( values.Length == 0 )
				return 0f;
			float m = values[0];
			for( int i = 1; i < values.Length; i++ )
			{
				if( values[i] < m )
					m = values[i];
			}
			return m;
		}

		public static float Max( params float[] values )
		{
			if( values.Length == 0 )
				return 0f;
			float m = values[0];
			for( int i = 1; i < values.Length; i++ )
			{
				if( values[i] > m )
					m = values[i];
			}
			return m;
		}

		public static float Floor( float f ) { return (float)Math.Floor( f ); }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
		public static float Ceil( float f ) { return (float)Math.Ceiling( f ); }
		public static int CeilToInt( float f ) { return (int)Math.Ceiling( f ); }
		public static float Round( float f ) { return (float)Math.Round( f ); }
		public static int RoundToInt( float f ) { return (int)Math.Round( f ); }

		public static float Repeat( float t, float length )
		{
			return t - Floor( t / length ) * length;
		}

		public static float PingPong( float t, float length )
		{
			t = Repeat( t, length * 2f );
			return length - Abs( t - length );
		}

		public static bool Approximately( float a, float b )
		{
			return Abs( b - a ) < Max( 1E-06f * Max( Abs( a ), Abs( b ) ), Epsilon * 8f );
		}

		public static float MoveTowards( float current, float target, float maxDelta )
		{
			if( Abs( target - current ) <= maxDelta )
				return target;
			return current + Sign( target - current ) * maxDelta;
		}

		// 2D gradient noise over a fixed lattice, in [0, 1].
		private static readonly int[] perm = MakePermutation();

		private static int[] MakePermutation()
		{
			int[] p = new int[512];
			for( int i = 0; i < 256; i++ )
				p[i] = i;
			uint state = 2463534242u;
			for( int i = 255; i > 0; i-- )
			{
				state ^= state << 13;
				state ^= state >> 17;
				state ^= state << 5;
				int j = (int)( state % (uint)( i + 1 ) );
				int tmp = p[i];
				p[i] = p[j];
				p[j] = tmp;
			}
			for( int i = 0; i < 256; i++ )
				p[i + 256] = p[i];
			return p;
		}

		private static double Fade( double t )
		{
			return t * t * t * ( t * ( t * 6.0 - 15.0 ) + 10.0 );
		}

		private static double Grad( int hash, double dx, double dy )
		{
			const double d = 0.70710678118654752;
			switch( hash & 7 )
			{
				case 0: return dx;
				case 1: return -dx;
				case 2: return dy;
				case 3: return -dy;
				case 4: return ( dx + dy ) * d;
				case 5: return ( dx - dy ) * d;
				case 6: return ( -dx + dy ) * d;
				default: return ( -dx - dy ) * d;
			}
		}

		/// <summary>
		/// This stub clamps the noise to the range 0 to 1. Unity documents that its PerlinNoise
		/// result may fall slightly below 0 or slightly above 1.
		/// </summary>
		public static float PerlinNoise( float x, float y )
		{
			double fx = Math.Floor( (double)x );
			double fy = Math.Floor( (double)y );
			int ix = (int)( (long)fx & 255 );
			int iy = (int)( (long)fy & 255 );
			double dx = x - fx;
			double dy = y - fy;
			double u = Fade( dx );
			double v = Fade( dy );
			int a = perm[ix] + iy;
			int b = perm[ix + 1] + iy;
			double n00 = Grad( perm[a], dx, dy );
			double n10 = Grad( perm[b], dx - 1.0, dy );
			double n01 = Grad( perm[a + 1], dx, dy - 1.0 );
			double n11 = Grad( perm[b + 1], dx - 1.0, dy - 1.0 );
			double nx0 = n00 + ( n10 - n00 ) * u;
			double nx1 = n01 + ( n11 - n01 ) * u;
			double n = nx0 + ( nx1 - nx0 ) * v;
			return Clamp01( (float)( 0.5 + n * 0.70710678118654752 ) );
		}
	}
}
