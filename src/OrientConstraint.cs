using UnityEngine;

/// <summary>
/// Also runs in the editor, so the rotation follows the target in the scene view.
/// </summary>
[ExecuteInEditMode]
public class OrientConstraint : GameScript {
	//the master object
	public GameObject target;
	
	//do the constraints apply to local or global orientation
	public bool isLocal;
	
	//when to update constraint
	public UpdateMode updateMode;
	
	//orientation offset
	public Vector3 offset = Vector3.zero;
	
	public float maxDeltaDegrees = 180.0f;
	
	//axes that are affected
	public bool[] affectedAxis = new bool[]{true, true, true};
	
	//temp rot vector.
	protected Vector3 constrainedRot = Vector3.zero;
	private Vector3 eulerAngles = Vector3.zero;
	
	protected virtual void Start () {
		OrientConstrain();
	}

	private void OrientConstrain () {
		if(isLocal){
			// Each update turns at most maxDeltaDegrees toward the target. The default of 180
			// reaches any target at once.
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, CalculateRotation (), maxDeltaDegrees);
		} else {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, CalculateRotation (), maxDeltaDegrees);
		}
	}

	protected virtual void Update () {
		if(updateMode == UpdateMode.UPDATE){OrientConstrain();}
	}
	protected virtual void FixedUpdate () {
		if(updateMode == UpdateMode.FIXED_UPDATE){OrientConstrain();}
	}
	protected virtual void LateUpdate () {
		if(updateMode == UpdateMode.LATE_UPDATE){OrientConstrain();}
	}
	
	protected Quaternion CalculateRotation () {
		// With no target, the object turns toward identity rotation.
		if(target == null) {return Quaternion.identity;}
		constrainedRot = GetEulerAngles(target); 
		
		constrainedRot += offset;
		
		eulerAngles = GetEulerAngles(gameObject);
		
		// Unaffected axes keep this object's current angle. The offset is added before this, so an
		// offset on those axes has no effect.
		if(!affectedAxis[0]){
			constrainedRot.x = eulerAngles.x;
		}
		if(!affectedAxis[1]) {
			constrainedRot.y = eulerAngles.y;
		}
		if(!affectedAxis[2]) {
			constrainedRot.z = eulerAngles.z;
		}
		
		return Quaternion.Euler(constrainedRot);
	}
	
	protected Vector3 GetEulerAngles (GameObject obj) {
		return ((isLocal) ? (obj.transform.localRotation.eulerAngles) : (obj.transform.rotation.eulerAngles));
	}
}
