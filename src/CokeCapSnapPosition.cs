/*
 * Snaps this object onto the assigned cap object the moment that object enters this trigger,
 * logging each snap.
 */
using UnityEngine;

public class CokeCapSnapPosition : GameScript {

	public GameObject cokeCapObject;

	void OnTriggerEnter(Collider other) {
		if (other.gameObject == cokeCapObject) {
			Debug.Log("SNAP");
			transform.position = other.gameObject.transform.position;
		}
	}

}
