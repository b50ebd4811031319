using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FogController : GameScript 
{
	public GameObject mainCameraObject;
	public Camera refractionCamera;
	private Camera mainCamera;

	public bool useRefractionCamera = true;
	
	//Which underwater state should fog be applied while
	public bool isFogBelowWater = false;
	public bool isFogAboveWater = true;

	//In the current state
	public bool isCameraUnderwater = false;

	private CameraUnderwaterListener underwater;

	//List of watery object types
	public GameObject[] waterPlanes = new GameObject[1];
	
	public float abovewaterFogEndDistance = 2000f;
	public float underwaterFogEndDistance = 300f;

	public Color abovewaterFogColor = Color.white;
	public Color underwaterFogColor = Color.white;

	public float mainFarClip = 300f;
	public float mainUnderwaterFarClip = 300f;
	public float refractionFarClip = 300f;
	public float refractionUnderwaterFarClip = 300f;

	//Setup
	void Start()
	{
		//Store the main camera and its underwater listener
		mainCamera = mainCameraObject.GetComponent<Camera>();
		underwater = mainCameraObject.GetComponent<CameraUnderwaterListener>();

		//Use the underwater fog color as the background
		mainCamera.backgroundColor = underwaterFogColor;
		refractionCamera.backgroundColor = underwaterFogColor;
		
		// With the refraction camera off or inactive at Start, Update sets up the main camera's
		// fog every frame instead.
		if (refractionCamera.enabled == false || refractionCamera.gameObject.active == false) 
		{
			useRefractionCamera = false;	
		}
	}

	//If setting things up for the refraction camera, setup the fog appropriately
	public void SetupRefractionCamera()
	{
			//If the camera is underwater
			if(isCameraUnderwater)
			{
				//Update the frustum
				refractionCamera.far = refractionFarClip;

				//Test if we want fog in this state
				if(isFogAboveWater)
				{
					// Underwater, the refraction camera gets the above-water far clip and fog;
					// above water it gets the underwater ones, the reverse of SetupMainCamera.
					RenderSettings.fog = true;
					RenderSettings.fogEndDistance = abovewaterFogEndDistance;
					RenderSettings.fogColor = abovewaterFogColor;
				}
				else
				{
					RenderSettings.fog = false;
				}
			}
			//else if camera is above ground
			else
			{
				//Update the frustum
				refractionCamera.far = refractionUnderwaterFarClip;

				//Test fog in this state
				if(isFogBelowWater)
				{
					RenderSettings.fog = true;
					RenderSettings.fogEndDistance = underwaterFogEndDistance;
					RenderSettings.fogColor = underwaterFogColor;
				}
				else
				{
					RenderSettings.fog = false;
				}
			}
	}
	
	//If setting things up for the main camera, setup fog appropriately
	public void SetupMainCamera()
	{
			//If the camera is underwater
			if(isCameraUnderwater)
			{
				//Update the frustum
				mainCamera.far = mainUnderwaterFarClip;

				//Test if we want fog in this state
				if(isFogBelowWater)
				{
					// RenderSettings fog is global, so these values apply to every camera that
					// renders until something changes them again.
					RenderSettings.fog = true;
					RenderSettings.fogEndDistance = underwaterFogEndDistance;
					RenderSettings.fogColor = underwaterFogColor;
				}
				else
				{
					RenderSettings.fog = false;
				}
			}
			//else if camera is above ground
			else
			{
				//Update the frustum
				mainCamera.far = mainFarClip;

				//Test fog in this state
				if(isFogAboveWater)
				{
					RenderSettings.fog = true;
					RenderSettings.fogEndDistance = abovewaterFogEndDistance;
					RenderSettings.fogColor = abovewaterFogColor;
				}
				else
				{
					RenderSettings.fog = false;
				}
			}
	}
	
	//Test fog value
	void Update()
	{
		// The first plane sets the flag and any later plane above the camera sets it too, so the
		// camera is underwater below any plane; an empty array leaves the previous state unchanged.
		for (int i = 0; i < waterPlanes.Length; i++) 
		{
			//Test if the camera is below the water plane
			if(mainCamera.transform.position.y < waterPlanes[i].transform.position.y)
				isCameraUnderwater = true;
			else if (i == 0)
				isCameraUnderwater = false;

		}

		//If we don't use the refraction camera, we need to setup a quick setup
		if(!useRefractionCamera)
			SetupMainCamera();
	}
}
