/*
 * Returns a point on a Vector3 path, either at a fraction along it or where one axis reaches a
 * requested value. Init must run first: it loads pathArray from a GameObject's iTweenPath or from
 * GlobalVars, or keeps the array already set. It also records whether the chosen axis rises or
 * falls from node 0 to node 1.
 */
using UnityEngine;

public class PathSampler  
{
	
	public enum FindPathByEnum
	{
		VECTOR_ARRAY,
		GAME_OBJECT,
		GLOBALVAR_NAME
	};
	
	public FindPathByEnum findPathBy = FindPathByEnum.GAME_OBJECT;
	
	public GameObject pathGameObject;
	public string pathGlobalVarName = string.Empty;
	public Vector3[] pathArray;
	
	public enum SamplePathMethod
	{
		X,
		Y,
		Z,
		PERCENT
	};
	public SamplePathMethod sampleBy = SamplePathMethod.PERCENT;
	
	public int maxIterations = 100;
	public float sampleThreshhold = 0.01f;
	public float sampleInput = 0.0f;
	private float prevSampleInput;
	private Vector3 sampleOutput = Vector3.zero;
	
	private float sampledPercent = 0.0f;
	
	private int directionFlip = 1;
	private int iteration = 0;
	
	public void Init()
	{
		if( findPathBy == FindPathByEnum.GAME_OBJECT )
		{
			pathArray = pathGameObject.GetComponent< iTweenPath >().transformedNodes.ToArray();
		}
		else if( findPathBy == FindPathByEnum.GLOBALVAR_NAME )
		{
			pathArray = (Vector3[])GlobalVars.GetVariable( pathGlobalVarName );
		}
		
		if( pathArray != null && sampleBy != SamplePathMethod.PERCENT && pathArray.Length >= 2 )
		{
			// A value of -1 makes the search step the fraction the other way when the axis falls
			// along the path.
			directionFlip = pathArray[ 0 ][ (int)sampleBy ] < pathArray[ 1 ][ (int)sampleBy ] ? 1 : -1;
		}
	}
	
	public Vector3 SamplePathBy( float input, SamplePathMethod method )
	{
		sampleBy = method;
		return SamplePath( input );
	}
	
	public Vector3 SamplePath( float input )
	{
		sampleInput = input;
		if( sampleBy == SamplePathMethod.PERCENT )
		{
			sampleOutput = iTween.PointOnPath( pathArray, sampleInput );
		}
		else
		{
			// (int)sampleBy picks Vector3 component 0, 1 or 2, and the search starts at fraction
			// 0.5.
			sampleOutput = StartSamplePath( (int)sampleBy, 0.5f, 0.5f );
		}
		
		return sampleOutput;
	}
	
	private Vector3 StartSamplePath( int xyz, float perc, float delta )
	{
		iteration = 0;
		return Sample( xyz, perc, delta );
	}
	
	private Vector3 Sample( int xyz, float perc, float delta )
	{
		sampleOutput = iTween.PointOnPath( pathArray, Mathf.Clamp01( perc ) );
		
		//the iteration limit avoids endless recursion when the sampleInput is outside the
		//bounds.
		if( iteration++ >= maxIterations )
		{
			return sampleOutput;
		}
		
		if( Mathf.Abs( sampleOutput[ xyz ] - sampleInput ) <= sampleThreshhold )
		{
			return sampleOutput;
		}
		
		if( sampleOutput[ xyz ] < sampleInput )
		{
			// The step halves on each call: from 0.5 the fraction goes to 0.75 or 0.25, then moves
			// by 0.125, and so on until it is within sampleThreshhold or maxIterations is hit.
			delta = ( Mathf.Abs( delta ) / 2.0f ) * directionFlip;
			return Sample( xyz, perc + delta, delta );
		}
		else
		{
			delta = ( Mathf.Abs( delta ) / 2.0f ) * directionFlip;
			return Sample( xyz, perc - delta, delta );
		}
		
	}
}
