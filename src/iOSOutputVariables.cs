using UnityEngine;

public class iOSOutputVariables : GameScript
{
	
	void Start () 
	{
		// Follows debugMode, as fpsCounter does: off, Update doesn't write the text.
		enabled = (bool)GlobalVars.GetVariable("debugMode" );
	}
	
	void Update ()
	{
		guiText.text = "Acceleration: " + Input.acceleration;
		guiText.text += "\nRotationRate: " + Input.gyro.rotationRate;
		guiText.text += "\nAttitude: " + Input.gyro.attitude;
	}
}
