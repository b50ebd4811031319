using UnityEngine;
using System.Collections.Generic;

/*
 * Sends a ForceVolumeData object to objects that enter its trigger zone.
 */
public class ForceVolumeController : GameScript 
{
	private static int idCount = 0; 	// @type static int; Counter used to hand out volume IDs.

	public ForceType forceType = ForceType.VELOCITY;		// @type ForceType; See ForceType.cs.
	public Vector3 forceVector = Vector3.zero;				// @type Vector3; Force direction.
	public bool[] axesToAffect = new bool[3];				// @type bool[3]; Axes to affect.
	public bool capPosition;								// @type bool; Whether or not to cap positions.
	public Vector3 capPositionMax = Vector3.zero;			// @type Vector3; The maximum position.	
	public Vector3 capPositionMin = Vector3.zero;			// @type Vector3; The minimum position.
	public bool isLocalSpace;								// @type bool; Whether or not to use local space.
	
	private ForceVolumeData data;						// @type ForceVolumeData;
														// The data (minus ID) to
														// send to objects that enter.
	public int id;										// @type int; The unique ID of the volume.
	private List<GameObject> affectedObjects;			// @type List<GameObject>;
														// A list of the objects affected
														// by the volume.
	
	/*
	 * Initialize the data object and its ID.
	 *
	 * @return	void
	 */
	void Start()
	{
		id = idCount++;
		data = CreateData();
		affectedObjects = new List<GameObject>();
	}
	
	ForceVolumeData CreateData()
	{
		if (isLocalSpace)
		{
			float magnitude = forceVector.magnitude;
			forceVector = transform.TransformPoint(forceVector) - transform.position;
			forceVector = forceVector.normalized * magnitude;
			axesToAffect = new bool[3] { true, true, true };
		}
		return new ForceVolumeData(
			id, forceType, forceVector, axesToAffect,
			capPosition, capPositionMax, capPositionMin);
	}
	
	/*
	 * Send data to objects when they enter the volume.
	 * 
	 * @param	Collider other; The thing that just entered the trigger.
	 * @return	void
	 */
	void OnTriggerEnter(Collider other) 
	{
		affectedObjects.Add(other.gameObject);
		other.gameObject.SendMessage("AddForce", data, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerExit(Collider other)
	{
		affectedObjects.Remove(other.gameObject);
		other.gameObject.SendMessage("RemoveForce", id, SendMessageOptions.DontRequireReceiver);
	}
	
	void Update()
	{
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "force_icon.tif");
	}
}
