using UnityEngine;

public class VisibleListener : GameScript 
{
	//Bounds to check against
	public Transform leftBound;
	public Transform rightBound;
	
	//Keep track of the is visible flag
	public bool isVisible = false;
	private bool tempIsVis = false;

	/// <summary>
	/// When set, the x extents of BoundsMin and BoundsMax are tested instead of the transform's x.
	/// </summary>
	private bool useBounds = false;

    //Buffer so the object stops being invisible just a little bit before it is
    public float buffer = 1f;

	//The bounds
	private Vector3 boundsMin = Vector3.zero;
	private Vector3 boundsMax= Vector3.zero;
	
	/// <summary>
	/// After the first visible-to-hidden change, checking stops for good; that change still sends
	/// its message.
	/// </summary>
	public bool isVisibleOnce = true;
	private bool isCheckingVisible = true;
	public bool isCameraContinuous = true;
	
	public Vector3 BoundsMin
	{
		get { return boundsMin; }
		set { boundsMin = value; }
	}
	
	public Vector3 BoundsMax
	{
		get { return boundsMax; }
		set { boundsMax = value; }
	}
	
	public bool UseBounds
	{
		get { return useBounds; }
		set { useBounds = value; }
	}
	
	//Manual Get
	public bool IsVisible
	{
		get { return isVisible; }
	}

	//Draw us off
	void OnDrawGizmos()
	{
		if (isVisible) 
		{
			Gizmos.DrawSphere(boundsMin, 1);
			Gizmos.DrawLine (boundsMin, boundsMax);
			Gizmos.DrawSphere (boundsMax, 1);
		}
	}

	/// <summary>
	/// Buffer gives hysteresis on x only. With rightBound at x=10 and buffer 1, a visible object
	/// stays visible until x reaches 11, while a hidden one becomes visible only below 9.
	/// OnChangeIsVisible is sent only on a change.
	/// </summary>
	void Update()
	{
		//Only do visibility checking if the flag is set
		if (isCheckingVisible) {
			//Get the position of the thing
			float objectPosition = transform.position.x;
            
			//If using thebounds, base things off that
			if (useBounds) {
				//Test both sides of the screen
				if (isVisible) {
					//We are visible until we exit on the left or the right
					tempIsVis = ((boundsMin.x - buffer) < rightBound.position.x && (boundsMax.x + buffer) > leftBound.position.x) ? true : false;
				} else {
					//We are invisible until we enter from the left or right of the screen
					tempIsVis = ((boundsMin.x + buffer) < rightBound.position.x && (boundsMax.x - buffer) > leftBound.position.x) ? true : false;
				}
			} else {
				//Test both sides of the screen
				if (isVisible) {
					//We are visible until we exit on the left or the right
					tempIsVis = ((objectPosition - buffer) < rightBound.position.x && (objectPosition + buffer) > leftBound.position.x) ? true : false;
				} else {
					//We are invisible until we enter from the left or right of the screen
					tempIsVis = ((objectPosition + buffer) < rightBound.position.x && (objectPosition - buffer) > leftBound.position.x) ? true : false;
				}
			}
			//if the visible flag has changed
			if (tempIsVis != isVisible) 
			{
				//if the thing is visible, and it no longer is
				if (isVisible && !tempIsVis && isVisibleOnce) 
				{
					//Forever more say we are no longer visible
					isCheckingVisible = false;
				}

				//Save the visible state
				isVisible = tempIsVis;

				//Notify the thting that it has changed its visible state
				gameObject.SendMessage("OnChangeIsVisible", isVisible, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
