/*
 * Tracks whether this object is below the water object's height and sends OnChangeUnderwater to
 * its own components only when that state flips.
 */
using UnityEngine;

public class CameraUnderwaterListener : GameScript 
{
	public GameObject water;

	private bool isUnderwater = false;

	//Get an observer approved status
	public bool IsUnderwater
	{
		get { return isUnderwater; }
	} 

	// Update is called once per frame
	void Update () 
	{
		// Equal heights count as above water; starting below sends one message on the first
		// Update, since the flag starts false.
		if(transform.position.y < water.transform.position.y)
		{
			if(!isUnderwater)
			{	
				isUnderwater = true;
				SendMessage("OnChangeUnderwater", isUnderwater, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			if(isUnderwater)
			{
				isUnderwater = false;
				SendMessage("OnChangeUnderwater", isUnderwater, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
