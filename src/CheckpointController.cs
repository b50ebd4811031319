/*
 * Acts as a checkpoint trigger: each entry by triggerObject, or by any collider when it is unset,
 * sends OnCheckpoint to that object and to CameraGoal, while the scene save and the animation
 * happen only on the first entry.
 */
using UnityEngine;

public class CheckpointController : GameScript {

	public GameObject triggerObject;

	private bool hasCheckpointed = false;

	private void Start () {
		animation.Blend("Take 001", 0.0f, 1.0f);
	}

	private void OnTriggerEnter (Collider other) {
		if(
			triggerObject == null ||
			other.gameObject == triggerObject
		){

			other.gameObject.SendMessage("OnCheckpoint", transform, SendMessageOptions.DontRequireReceiver);
			GameObject.Find("CameraGoal").gameObject.SendMessage("OnCheckpoint", SendMessageOptions.DontRequireReceiver);

			if(!hasCheckpointed){
				SceneStateManager.Save();
				animation.Play("Take 001");
				hasCheckpointed = true;
			}
		}
	}
}
