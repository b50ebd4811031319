using UnityEngine;
/// <summary>
/// Scales a gameobject to desired range using noise.
/// </summary>
public class Scalar: GameScript
{
	//Amount of scale added to the Gameobject each second.
	public Vector3 deltaScale = Vector3.zero;
	//Clamps scale between minimum and maximum amounts specified.
	public bool clampScale;
	//Adds Perlin noise to the scale.
	public bool useNoise;
	public Vector3 scaleMax = Vector3.one*100;
    //Minimum scale value for gameobject. Will not be less than specified.
	public Vector3 scaleMin = Vector3.zero;
	//Magnitude of noise variation on x,y,and z. If zero, insures there isn't any variation on that axis.
	public Vector3 noiseMag = Vector3.zero;
	//Referring to how fast noise variation occurs on an axis.
    public Vector3 noiseFreq = Vector3.one;
    /// <summary>
    /// The scale.
    /// </summary>
	protected Vector3 scale = Vector3.zero;
	protected Vector3 initialScale=Vector3.zero;
	protected Vector3 delta = Vector3.zero;
	

	
	//Initializing initial scale of the gameobject.
	protected virtual void Start()
	{
		// Captured once; every later scale is built from this.
		initialScale = this.transform.localScale;
		// Stays idle until StartScaling is called.
		this.isScriptActive = false;
	}
	
	//Applies scale growth and noise while scaling is active.
	protected virtual void Update()
	{
		if (this.isScriptActive)
		{
			// Growth accumulates separately from noise, so the wobble never compounds. For
			// example, deltaScale.x 1 for 2 s on an initial x of 1 gives x 3 before noise.
			delta += deltaScale * Time.deltaTime;
			scale = delta + CalculateNoise();
			// Clamping applies to the final size, initial scale included.
			scale = ClampScale(initialScale + scale);
			this.transform.localScale = scale;
			Debug.Log("Scaling active!!!!");
        }
	}

    //Ensures scale has not exceeded both the minimum and maximum amounts.	
	protected Vector3 ClampScale(Vector3 s)
	{
		if (clampScale)
		{
			s.x = Mathf.Clamp(s.x, scaleMin.x, scaleMax.x);
			s.y = Mathf.Clamp(s.y, scaleMin.y, scaleMax.y);
			s.z = Mathf.Clamp(s.z, scaleMin.z, scaleMax.z);
		}
		return s;
	}

    //Generates noise to be applied to scale.
    protected Vector3 CalculateNoise()
    {
        Vector3 noise = Vector3.zero;
        if (useNoise)
        {
            //Calculates noise to be applied to scale depending on its respective axis.
            //Ensures all values generated are between -1 and 1
            noise.x = noiseMag.x * ((Mathf.PerlinNoise(Time.time * noiseFreq.x, 0) - 0.5f) * 2);
            // Offsets of 100 and 300 sample different parts of the noise, so the axes wobble
            // independently, each roughly within ±noiseMag.
            noise.y = noiseMag.y * ((Mathf.PerlinNoise(Time.time * noiseFreq.y + 100, 0) - 0.5f) * 2);
            noise.z = noiseMag.z * ((Mathf.PerlinNoise(Time.time * noiseFreq.z + 300, 0) - 0.5f) * 2);
        }
        return noise;
    }
	//Starts scaling.
	public virtual void StartScaling()
	{
		this.isScriptActive = true;
	}
	//Ends scaling.
	public virtual void StopScaling()
	{
		this.isScriptActive = false;
	}
	//Resets scale back to initial scale.
	public virtual bool Reset()
	{
		// Does not clear isScriptActive; if still active, growth restarts from the initial scale
		// next frame.
		scale = Vector3.zero;
		delta = Vector3.zero;
        this.transform.localScale = initialScale;
        return true;
	}
}
