using UnityEngine;

public class iOSOutputVariables : GameScript
{
	
	void Start () 
	{
		// Only turns Update on; the component must start disabled to stay hidden.
		if( (bool)GlobalVars.GetVariable("debugMode" ) )
		{
			enabled = true;
		}
	}
	
	void Update ()
	{
		guiText.text = "Acceleration: " + Input.acceleration;
		guiText.text += "\nRotationRate: " + Input.gyro.rotationRate;
		guiText.text += "\nAttitude: " + Input.gyro.attitude;
	}
}
