/*
 * Pins chosen world-position axes and Euler-rotation axes of the object to fixed values. Start can
 * swap the inspector values for the object's own starting pose. LateUpdate reapplies the pins each
 * frame, after other scripts have moved it.
 */
using UnityEngine;

public class Constraint : GameScript
{
	public bool[] positionAxes = new bool[3];
	public Vector3 positionValues = Vector3.zero;
	public bool startingPosition;
	
	public bool[] rotationAxes = new bool[3];
	public Vector3 rotationValues = Vector3.zero; 
	public bool startingRotation;
	
	private Vector3 pos;
	private Vector3 rot;
	
	void Start()
	{
		if (startingPosition) positionValues = transform.position;
		if (startingRotation) rotationValues = transform.rotation.eulerAngles;
	}
	
	void LateUpdate()
	{
		pos = transform.position;
		if (positionAxes[0]) pos.x = positionValues.x;
		if (positionAxes[1]) pos.y = positionValues.y;
		if (positionAxes[2]) pos.z = positionValues.z;
		transform.position = pos;
				
		
		// Unpinned angles are read back from the quaternion, so they can come out as an equivalent
		// but different Euler triple than the one last set.
		rot = transform.rotation.eulerAngles;
		if (rotationAxes[0]) rot.x = rotationValues.x;
		if (rotationAxes[1]) rot.y = rotationValues.y;
		if (rotationAxes[2]) rot.z = rotationValues.z;
		transform.rotation = Quaternion.Euler(rot);
	}
	
}
