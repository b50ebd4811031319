/*
 * Turns the object to face its direction of motion, estimated from position change over deltaTime,
 * easing toward that heading and ignoring headings too far from the starting rotation.
 */
using UnityEngine;

public class OrientToVelocity : GameScript {

	public UpdateMode updateMode;

	public float minMagnitude = 1.0f;

	private Vector3 prevPosition = Vector3.zero;
	private Vector3 rotationVector = Vector3.zero;
	public float rotateSmooth = 0.5f;
	public float maxRotation = 90.0f;

	private Quaternion clampRotation = Quaternion.identity;
	private Quaternion newRotation = Quaternion.identity;
	private Quaternion originalRotation = Quaternion.identity;

	private Transform tempTrans;

	public Vector3 offsetRotation = -Vector3.forward;

	void Start () {
		originalRotation = transform.rotation;

	}

	void FixedUpdate () {
		if(updateMode == UpdateMode.FIXED_UPDATE){ApplyRotation ();}
	}

	void Update () {
		if(updateMode == UpdateMode.UPDATE){ApplyRotation ();}
	}

	void LateUpdate () {
		if(updateMode == UpdateMode.LATE_UPDATE){ApplyRotation ();}
	}

	private void ApplyRotation () {
		tempTrans = transform;

		// A zero deltaTime, as when time is paused, would divide by zero, so nothing turns on that
		// call.
		if(Time.deltaTime != 0){
			rotationVector = (tempTrans.position - prevPosition) / (Time.deltaTime);
			
			if(rotationVector.magnitude > minMagnitude){
				newRotation = Quaternion.LookRotation(rotationVector);
				
				//clamp vertical rotation (max 90 deg)
				if(Mathf.Abs(Quaternion.Angle(originalRotation, newRotation)) < maxRotation){
					// Only headings within maxRotation degrees of the starting rotation are
					// accepted; otherwise the last accepted heading stays the target.
					clampRotation = newRotation;
				}
				
				// prevPosition advances only once the speed passes minMagnitude, so small motions
				// add up across frames against one frame's deltaTime until they pass it.
				prevPosition = tempTrans.position;
			}
			
			// Example: rotateSmooth 0.5 and deltaTime 0.02 move 1% of the remaining angle per
			// call, so the turn slows as it nears the target.
			clampRotation = Quaternion.Slerp(tempTrans.rotation, 
			                                 clampRotation, 
			                                 rotateSmooth * Time.deltaTime);
			
			transform.rotation = clampRotation;
		}
	}
}
