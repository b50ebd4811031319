using UnityEngine;

public class RigidBodyTrigger : GameScript
{
	public GameObject triggerObject = null ;
	public Rigidbody rigidBodyToEnable = null ;

	void Start()
	{
		// Kinematic from the start, so the body stays put until triggered.
		rigidBodyToEnable.isKinematic = true ;
	}

	void OnTriggerEnter( Collider other )
	{
		//if no trigger object is specified, or if we're hitting the trigger object, then trigger the event
		if ( triggerObject == null || other.gameObject == triggerObject )
		{
			rigidBodyToEnable.isKinematic = false ;
		}
	}
}
