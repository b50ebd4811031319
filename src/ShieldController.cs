/*
 * Shows a shield by changing the alpha of its material color. While active the alpha pulses along
 * a sine wave; once deactivated it fades down each frame. The shield item messages switch it on
 * and off, and Reset hides it at once.
 */
using UnityEngine;

public class ShieldController : GameScript 
{
	public bool Activated {
		get {
			return activated;
		}
		set {
			// The pulse clock restarts only on an off-to-on switch, so the wave begins at its
			// middle value.
			if (!activated && value)
  			{
  				pulseStartTime = Time.time;
  			}
  			activated = value;
		}
	}
	
	public float Transparency {
		get {
			return transparency;
		}
		set {
			transparency = value;
			color.a = value;
			
			shield.renderer.material.SetColor("_Color", color);
		}
	}
	
	public bool activated = false;
	public float activeTransparency = 0.2f;
	public float activeTransparencyJitter = 0.1f;
	public float pulseSpeedFactor = 5.0f;
	
	public Color color = new Color(0.0f, 0.0f, 1.0f, 1.0f);
	public float transparencyFadeSpeed = 0.01f;
	
	private float transparency = 0.0f;
	public float pulseStartTime = 0.0f;
	public GameObject shield = null;
	
	void Start()
	{
		Activated = false;
		Transparency = transparency;	
	}
	
	void OnCollectShieldItem()
	{
		Activated = true;
	}
	
	void OnDestroyShieldItem()
	{
		Activated = false;
	}
	
	void Update()
	{
		if (Activated == true)
		{
			// With the defaults the alpha swings between 0.1 and 0.3 around 0.2, one cycle about
			// every 1.26 seconds (2π/5).
			Transparency = -Mathf.Sin((Time.time - pulseStartTime) * pulseSpeedFactor) * activeTransparencyJitter + activeTransparency;
		}
		else if (Transparency > 0.0f)
		{
			// The fade is per frame, not per second: from 0.2 at 0.01 a frame it takes about 20
			// frames.
			Transparency -= transparencyFadeSpeed;
		}
	}
	
	public bool Reset () 
	{
		Activated = false;
		Transparency = 0.0f;
		
		return true;
	}
}
