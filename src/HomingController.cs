/*
 * Turns homingObject each frame toward triggerObject once triggerObject enters this object's
 * trigger, and a timer ends the homing after homingMaxTimeLength seconds. When the timer fires, it
 * can tween the object back to the local rotation captured in Start. Any trigger exit clears
 * ready, so the zone homes at most once until Reset re-arms it.
 */
using UnityEngine;

public class HomingController : GameScript {
	public float homingMaxTimeLength = 10;
	public float resetRotationTimeLength = 2;
	
	public GameObject homingObject;
	public GameObject triggerObject;
	
	public float rotationSpeed = .5f;
	
	public bool resetRotation = false;
	
	Transform target;
	bool homing = false;
	bool ready = true;
	/// <summary>
	/// Holds the local Euler angles captured in Start, which both the tween back and Reset return
	/// to.
	/// </summary>
	Vector3 initialRotation = Vector3.zero;
	
	ParameterizedTimer stopHomingTimer;

	void Start () {
		stopHomingTimer = new ParameterizedTimer();
	
		// Without a homing object the zone only warns, and never homes.
		if (homingObject == null) {
			Debug.LogWarning("Homing Object on HomingController is not defined!");
		} else {
			initialRotation = homingObject.transform.localRotation.eulerAngles;
		}
		if (triggerObject == null) {
			Debug.LogWarning("Trigger Object on HomingController is not defined!");
		}
	}
	
	void Update () {
		if (homing) {
			Vector3 homingDirection = target.position - homingObject.transform.position;
			
			if (homingDirection == Vector3.zero) {
				Debug.LogError("Error: HomingObject cannot be the same position as target!");
				return;
			}

			Quaternion rotation = Quaternion.LookRotation(homingDirection);
			
			// Moves a fixed fraction of the remaining angle each frame, which gives an easing
			// approach; with rotationSpeed 0.5 and deltaTime 0.02 that fraction is 0.01, and the
			// cap keeps it at most 1.
			float fraction = Mathf.Min(rotationSpeed * Time.deltaTime, 1.0f);
			homingObject.transform.rotation = Quaternion.Lerp(
				homingObject.transform.rotation, rotation, fraction);
		}
		
		if (stopHomingTimer != null) {
			// The timer advances only through this call, so its callback runs inside this Update.
			stopHomingTimer.Update();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (ready && homingObject != null && other.gameObject == triggerObject) {
			Debug.Log("Started Homing");
			homing = true;
			target = other.transform;
			
			stopHomingTimer.ElapsedEH = OnStopHomingEH;
			stopHomingTimer.Interval = homingMaxTimeLength;
			stopHomingTimer.StartTimer();
		}
	}
	
	void OnTriggerExit(Collider other) {
		// Any collider leaving the trigger disarms the zone, not only triggerObject.
		ready = false;
	}
	
	void OnStopHomingEH(ParameterizedTimer timer, object param)
	{
		homing = false;
		timer.StopTimer();
		
		if (resetRotation) {
			iTween.RotateTo(homingObject, iTween.Hash(
				"rotation", initialRotation,
				"islocal", true,
				"time", resetRotationTimeLength,
				"easetype", iTween.EaseType.easeInOutSine
			));
		}
	}
	
	/// <summary>
	/// Snaps the rotation back and re-arms the zone, but it leaves homing and the timer as they
	/// were.
	/// </summary>
	void Reset()
	{
		ready = true;
		if (homingObject != null) {
			homingObject.transform.localRotation = Quaternion.Euler(initialRotation);
		}
	}
}
