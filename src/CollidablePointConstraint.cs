/*
 * Follows a target like PointConstraint, but moves through a CharacterController so the object
 * collides along the way, with optional per-axis smoothing, a speed cap and a one-off bounce. Each
 * step is the gap to the constrained position, scaled by smoothSpeed on chosen axes and then
 * capped in length. A hit while moving toward +x stores a reflected step that replaces the next
 * move, and Reset returns the object to its start position.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class CollidablePointConstraint : PointConstraint {

	private CharacterController characterController;
	
	/// <summary>
	/// One flag each for x, y and z; only flagged axes are scaled by smoothSpeed.
	/// </summary>
	public bool[] isSmoothSpeedAxis = new bool[3];

	public float smoothSpeed = 0.5f;
	
	public bool isCapSpeed;
	public float maxSpeed = 0.5f;

	public bool isSmoothSpeed;

	public bool isBouncy = false;
	private bool didBounce = false;
	public Vector3 minBounceVector = Vector3.zero;
	public float bounciness = 1f;

	private Vector3 deltaPosition = Vector3.zero;
	private Vector3 deltaPositionSmooth = Vector3.zero;
	private Vector3 deltaPositionSmoothCap = Vector3.zero;
	private Vector3 deltaPositionCap = Vector3.zero;

	private Vector3 bounceVector = Vector3.zero;

	private Vector3 initialPosition;

	// Use this for initialization
	void Start () {
		characterController = GetComponent<CharacterController>();
		// The object snaps to its constrained position at start, and that spot becomes the point
		// Reset returns to.
		transform.position = CalculatePosition();

		initialPosition = transform.position;
	}

	private void DoUpdate () {
		//move object with collider
		if(characterController.enabled){
			//move character
			if(didBounce){
				// The bounce is one move.
				characterController.Move(bounceVector);
				didBounce = false;
			} else {
				characterController.Move(CalculateSmoothCapDelta());
			}
		//move without collider
		} else {
			// With the controller disabled, the same step is added to the position directly,
			// without collision.
			transform.position += CalculateSmoothCapDelta();
		}
	}

	/// <summary>
	/// These overrides replace the base updates, so the position is never set outright, and
	/// isScriptActive is not checked here.
	/// </summary>
	protected override void Update () {
		if(updateMode == UpdateMode.UPDATE){DoUpdate ();}
	}
	protected override void FixedUpdate () {
		if(updateMode == UpdateMode.FIXED_UPDATE){DoUpdate ();}
	}
	protected override void LateUpdate () {
		if(updateMode == UpdateMode.LATE_UPDATE){DoUpdate ();}
	}

	private void OnControllerColliderHit(ControllerColliderHit hit){
		if(isBouncy){
			//are we moving?
			if(hit.moveDirection.x > 0){
				//compute physics based bounce vector
				bounceVector = CalculateSmoothCapDelta();
				// Only hits while moving toward +x bounce. Example: a step of (1,0,0) against a
				// wall with normal (-1,0,0) reflects to (-1,0,0), then minBounceVector is added.
				bounceVector = Vector3.Reflect(bounceVector, hit.normal);
				//add min bounce
				bounceVector += minBounceVector;
				didBounce = true;
			}
		}
	}

	/// <summary>
	/// Example: a gap of (10,0,0) with x smoothed at 0.5 gives (5,0,0); with the cap on and
	/// maxSpeed 0.5, the step becomes (0.5,0,0).
	/// </summary>
	private Vector3 CalculateSmoothCapDelta(){
		deltaPosition = CalculatePosition() - transform.position;	

		if (isSmoothSpeed) {
			deltaPositionSmooth = deltaPosition * smoothSpeed;
			
			for(int i = 0; i < 3; i++){
				if(isSmoothSpeedAxis[i]){
					deltaPosition[i] = deltaPositionSmooth[i];
				}
			}
		}
		if (isCapSpeed) {
			// The cap limits the whole vector's length after smoothing, not each axis separately.
			deltaPosition = Vector3.ClampMagnitude(deltaPosition, maxSpeed);
		}
		return deltaPosition;
	}
	
	public bool Reset() {
		transform.position = initialPosition;
		didBounce = false;

		return true;
	}
}
