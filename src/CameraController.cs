using UnityEngine;

/// <summary>
/// The camera script: keeps the camera at offset from its target, inside bounds when they are set.
/// The target is changed by the "OnChangeTarget" message (Spawner, CameraKeyTrigger).
/// </summary>
public class CameraController : GameScript
{
	public Transform target = null ;

	public Vector3 offset = Vector3.zero ;

	public BoxCollider bounds = null ;

	private void OnChangeTarget( Transform newTarget )
	{
		target = newTarget ;
	}

	private void LateUpdate()
	{
		if ( target == null )
		{
			return ;
		}

		Vector3 pos = target.position + offset ;
		if ( bounds != null )
		{
			pos.x = Mathf.Clamp( pos.x, bounds.bounds.min.x, bounds.bounds.max.x ) ;
			pos.y = Mathf.Clamp( pos.y, bounds.bounds.min.y, bounds.bounds.max.y ) ;
			pos.z = Mathf.Clamp( pos.z, bounds.bounds.min.z, bounds.bounds.max.z ) ;
		}
		transform.position = pos ;
	}
}
