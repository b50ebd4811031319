using UnityEngine;

/// <summary>
/// One-dimensional gradient (Perlin) noise. Each whole x has a gradient picked from a table the
/// seed shuffles; between them the curve eases from one to the next. Noise is 0 at whole x and
/// stays within -1..1.
/// </summary>
public class PerlinGenerator
{
	private int[] permutation = new int[512] ;

	public PerlinGenerator()
	{
		SetSeed( 0 ) ;
	}

	public void SetSeed( int seed )
	{
		System.Random random = new System.Random( seed ) ;
		int[] p = new int[256] ;
		for ( int i = 0 ; i < 256 ; i++ )
		{
			p[i] = i ;
		}
		for ( int i = 255 ; i > 0 ; i-- )
		{
			int j = random.Next( i + 1 ) ;
			int swap = p[i] ;
			p[i] = p[j] ;
			p[j] = swap ;
		}
		for ( int i = 0 ; i < 512 ; i++ )
		{
			permutation[i] = p[i & 255] ;
		}
	}

	public float Noise( float x )
	{
		int xi = Mathf.FloorToInt( x ) ;
		float xf = x - xi ;
		int cell = xi & 255 ;

		float left = Gradient( permutation[cell], xf ) ;
		float right = Gradient( permutation[cell + 1], xf - 1f ) ;

		// Smootherstep 6t^5 - 15t^4 + 10t^3.
		float t = xf * xf * xf * ( xf * ( xf * 6f - 15f ) + 10f ) ;
		// Each side reaches at most 8 * 0.5, so the quarter keeps the result within -1..1.
		return Mathf.Lerp( left, right, t ) * 0.25f ;
	}

	/// <summary>
	/// Slope 1..8, negative when bit 3 of the hash is set, times the distance d.
	/// </summary>
	private float Gradient( int hash, float d )
	{
		float slope = 1f + ( hash & 7 ) ;
		if ( ( hash & 8 ) != 0 )
		{
			slope = -slope ;
		}
		return slope * d ;
	}
}
