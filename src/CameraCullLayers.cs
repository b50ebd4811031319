using UnityEngine;

public class CameraCullLayers : GameScript
{
	//This is the serialized culling layer mask
	public LayerMask underwaterLayerMask;
	
	/// <summary>
	/// Taken from the camera in Start, so whatever mask the camera has at startup is what surfacing
	/// restores.
	/// </summary>
	private LayerMask overwaterLayerMask;
	
	//Store the camera
	private Camera mainCamera;
	
	// Use this for initialization
	void Start ()
	{
		//Store the camera
		mainCamera = gameObject.GetComponent<Camera>();

		//Store the overwater layer mask
		overwaterLayerMask = mainCamera.cullingMask;
	}

	private void OnChangeUnderwater(bool isUnder)
	{
		if(isUnder)
		{
			mainCamera.cullingMask = underwaterLayerMask;
		}
		else
		{
			mainCamera.cullingMask = overwaterLayerMask;
		}
	}
}
