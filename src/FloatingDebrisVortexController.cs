/*
 * Float-or-sink debris that must sit under a parent transform: Start logs an error and returns
 * early when there is none, and each physics step first runs the inherited buoyancy and gravity
 * step.
 */
using UnityEngine;

public class FloatingDebrisVortexController : FloatingDebrisController 
{
	public Vector3 angularVelocity;  //sent from force volume
	private Transform parentTransform;
	
	void Start()
	{
		parentTransform = transform.parent;
		if(!parentTransform)
		{
			Debug.LogError("FloatingDebrisVortexController requires a parent transform.");
			return;
		}
		
		rigidbody.inertiaTensor = parentTransform.position;
	}

	void FixedUpdate() 
	{
		base.FixedUpdate();
		float umi = parentTransform ? Vector3.Dot(rigidbody.velocity, parentTransform.localRotation.eulerAngles) : 0f;
	}
}
