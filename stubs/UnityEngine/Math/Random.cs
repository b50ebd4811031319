// Stand-in for the Unity 4 engine's math types: Random (backed by System.Random).
namespace UnityEngine
{
	public sealed class Random
	{
		private static int s_Seed = System.Environment.TickCount;
		private static System.Random s_Rng = new System.Random( s_Seed );

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Rng = new System.Random( value );
			}
		}

		// In [0, 1], both ends included.
		public static float value
		{
			get { return (float)( s_Rng.Next( 0, 16777217 ) / 16777216.0 ); }
		}

		public static float Range( float min, float max )
		{
			return min + ( max - min ) * value;
		}

		// max is exclusive; when max < min the result lies in (max, min].
		public static int Range( int min, int max )
		{
			if( min == max )
				return min;
			if( min < max )
				return s_Rng.Next( min, max );
			return s_Rng.Next( max + 1, min + 1 );
		}
	}
}
