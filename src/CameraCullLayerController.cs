using UnityEngine;

public class CameraCullLayerController : GameScript
{
	/// <summary>
	/// Handler for the OnChangeUnderwater message; each branch rebuilds the mask from zero and
	/// replaces the camera's whole culling mask.
	/// </summary>
	private void OnChangeUnderwater(bool isUnderwater)
	{
		if(isUnderwater)
		{
			//If this is underwater, set this up to cull as if the water was the ceiling
			int mask = 0;
			for (int i = 0; i <= 31; i++)
			{
				if(i != 17 && i != LayerMask.NameToLayer("OnlyUnderwater")) //The water
					mask |= 1 << i;
			}
			camera.cullingMask = mask;
		}
		else
		{
			//If this is above water, cull as if there was no water
			int mask = 0;
			for (int i = 0; i <= 31; i++)
			{
				if(i != 17 && i != LayerMask.NameToLayer("OnlyOverwater")) //The water
					mask |= 1 << i;
			}
			camera.cullingMask = mask;
		}
	}
}
