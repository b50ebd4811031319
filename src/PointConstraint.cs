/*
 * Places the object at the target's position plus offset each frame in the chosen update phase,
 * while isScriptActive is set. Unselected axes keep the object's own coordinate, and with
 * useBounds the result is clamped inside boundingBox's bounds. Subclasses reuse CalculatePosition.
 */
using UnityEngine;

public class PointConstraint : GameScript {
	//the master object
	public GameObject target;
	
	public bool maintainOffset = true;

	public bool useBounds;
	public BoxCollider boundingBox;
	
	//when to update constraint
	public UpdateMode updateMode;
	
	//position offset
	public Vector3 offset = Vector3.zero;
	
	//axes that are affected
	[SerializeField]
	public bool[] affectedAxis = new bool[]{true, true, true};
	
	//temp pos vector
	protected Vector3 constrainedPos = Vector3.zero;
	
	protected virtual void Start () {

	}

	protected virtual void Update () {
		if(isScriptActive && updateMode == UpdateMode.UPDATE){
			transform.position = CalculatePosition();
		}
	}
	protected virtual void FixedUpdate () {
		if(isScriptActive && updateMode == UpdateMode.FIXED_UPDATE){
			transform.position = CalculatePosition();
		}
	}
	protected virtual void LateUpdate () {
		if(isScriptActive && updateMode == UpdateMode.LATE_UPDATE){
			transform.position = CalculatePosition();
		}
	}

	//calculates offset between target and source
	public Vector3 CalculateOffset () {
		
		Vector3 finalOffset = Vector3.zero;
		
		//maintain distance between target and source
		if(maintainOffset){
			// Gives the target's position minus this object's when maintainOffset is set, and a
			// zero vector otherwise.
			finalOffset = target.transform.position  - transform.position;
		} 

		return finalOffset;
	}
	
	//calculates constrained position vector
	protected Vector3 CalculatePosition () {
		// With no target the result is the zero vector, so the update methods move the object to
		// the world origin.
		if(target == null) {return Vector3.zero;}

		constrainedPos = target.transform.position;
		
		constrainedPos += offset;

		// Axes left false keep the current coordinate, so offset has no effect on them.
		if(!affectedAxis[0]){
			constrainedPos.x = transform.position.x;
		}
		if(!affectedAxis[1]){
			constrainedPos.y = transform.position.y;
		}
		if(!affectedAxis[2]){
			constrainedPos.z = transform.position.z;
		}
		
		if(useBounds){
			// Example: with bounds from 0 to 10 on x, a constrained x of 12 becomes 10;
			// boundingBox must be set whenever useBounds is on.
			constrainedPos.x = Mathf.Clamp(constrainedPos.x, boundingBox.bounds.min.x, boundingBox.bounds.max.x);
			constrainedPos.y = Mathf.Clamp(constrainedPos.y, boundingBox.bounds.min.y, boundingBox.bounds.max.y);
			constrainedPos.z = Mathf.Clamp(constrainedPos.z, boundingBox.bounds.min.z, boundingBox.bounds.max.z);
		}
		
		return constrainedPos;
	}
}
