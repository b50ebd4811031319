/*
 * Swaps bloom intensity and threshold between the over-water and underwater pairs whenever an
 * OnChangeUnderwater message arrives, such as the one CameraUnderwaterListener sends on this
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(BloomAndLensFlares))]
[RequireComponent(typeof(CameraUnderwaterListener))]
public class CameraBloomController : GameScript
{
	public float underIntensity;
	public float underThreshhold;
	
	public float overIntensity;
	public float overThreshold;
	
	public BloomAndLensFlares bloom;
	
	// Use this for initialization
	void Start () 
	{
		//Initialize state
		bloom.bloomThreshhold = overThreshold;
		// The over-water pair is applied here because no message arrives while the camera starts
		// above water.
		bloom.bloomIntensity = overIntensity;
	}
	private void OnChangeUnderwater(bool isUnder)
	{
		if(isUnder)
		{
			//Update the bloom levels
			bloom.bloomIntensity = underIntensity;
			bloom.bloomThreshhold = underThreshhold;
		}
		else
		{
			//Update the bloom levels
			bloom.bloomIntensity = overIntensity;
			bloom.bloomThreshhold = overThreshold;
		}
	}
}
