using UnityEngine;

[ExecuteInEditMode]
public class CameraFrustrumCollider : GameScript 
{
    public Camera camera;

    public GameObject left;
    public GameObject right;
	
	/// <summary>
	/// The corner traces stop once a point reaches this z; if the camera is already at or past it,
	/// the point one step along the ray is used.
	/// </summary>
	public float zMax;
	
	//Keep track of the update timer
	private ParameterizedTimer updateTimer;

	private Ray cameraRay = new Ray(Vector3.zero, Vector3.forward);

	/// <summary>
	/// With maxIterations this caps how far the trace goes: rayStep * (maxIterations + 1), e.g. 10
	/// and 100 reach 1010 units along the ray.
	/// </summary>
	public float rayStep = 10f;
	public int maxIterations = 100;
	public float buffer = 100f;
	public float updateInterval = 1f;
	
	private Vector3 rightScreenPt = Vector3.zero;
	private Vector3 leftScreenPt = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		//Get the screen position
		rightScreenPt = new Vector3(Screen.width, Screen.height, 100f);
        // Corners are read once in Start (right is top-right, left is bottom-left), so a later
        // screen resize does not move them.
        leftScreenPt  = new Vector3(0f, 0f, 100f);

		//Setup a ticker to update on
		updateTimer = new ParameterizedTimer("FrustumTimer", updateInterval, null, OnUpdateTick);
        // The interval is passed by value here, so changing updateInterval after Start has no
        // effect.
        updateTimer.StartTimer();
	}

    void OnDrawGizmos()
    {
        //Get the direction
        Gizmos.color = Color.cyan;
        // Outline drawn from the markers: up from left by their y difference, across to right,
        // then down.
        Vector3 distance = right.transform.position - left.transform.position;
        Vector3 p1 = left.transform.position;
        Vector3 p2 = left.transform.position;
        p2.y += distance.y;
        Gizmos.DrawLine(p1, p2);

        p1 = right.transform.position;
        Gizmos.DrawLine(p1, p2);

        p2 = right.transform.position;
        p2.y -= distance.y;
        Gizmos.DrawLine(p1, p2);
    }
	
	//Trace a ray through the frusttrum to the max z
	Vector3 TraceRayTo(Ray ray, float zTest)
	{
		//Setup the current pt
        Vector3 pt = ray.GetPoint(rayStep);

		//Test the iterations
		int testIts = 0;
	
		//Test 
		if (pt.z < zTest) 
		{
			//Test if the dude is below z
			if (camera.transform.position.z < zTest) 
			{
				//Trace the normal ray
				while (pt.z < zTest) 
				{
					//Calculate the next point
					pt = ray.GetPoint (rayStep * ++testIts);

					//Break if we test for iterations
					if (testIts > maxIterations)	break;
				
				}
			}
		}
		
		//Return the pt
        return pt;
    }
	
	void OnUpdateTick(ParameterizedTimer timer, object param)
	{
		//Wait until the camera is setup
		if(camera)
		{
			//Specify this transform based on the camera
			transform.position = camera.transform.position;
			transform.rotation = camera.transform.rotation;

			//Trace from the left and right
			right.transform.position = TraceRayTo(camera.ScreenPointToRay(rightScreenPt), zMax) + (Vector3.right * buffer);
			// The markers are pushed outward along world x by buffer, beyond the traced corners.
			left.transform.position = TraceRayTo(camera.ScreenPointToRay(leftScreenPt), zMax) - (Vector3.right * buffer);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//Update the timer
        if(updateTimer != null) updateTimer.Update();
	}
}
