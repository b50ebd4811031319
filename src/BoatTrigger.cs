/*
 * Boat trigger that records whether the player is aboard in BoatVars.IsPlayerOnBoat and plays crab
 * animations. It forwards enter and exit to reciever as OnBoatTriggerEnter and OnBoatTriggerExit,
 * which the collider and speed controllers handle.
 */
using UnityEngine;

public class BoatTrigger : GameScript {

	public GameObject reciever;

	private GameObject player;
	private SideScrollPlayerController playerController;

	public GameObject crab;

	void Start() {
		player = BoatVars.PlayerObject;
		playerController = player.GetComponent<SideScrollPlayerController>();
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject == player) {
			BoatVars.IsPlayerOnBoat = true;
			crab.animation.CrossFade("boatIdle_repeat");
			// DontRequireReceiver lets reciever lack a handler without raising an error.
			reciever.SendMessage("OnBoatTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject == player) {
			BoatVars.IsPlayerOnBoat = false;

			//make sure they are not jumping, reset the crabs rotation in case they are jumping
			if (playerController.State == SideScrollPlayerController.PlayerState.IDLE) {
				crab.animation.CrossFade("fall_repeat", 1.0f);
				playerController.IsRotationOverride = false;
			}
			reciever.SendMessage("OnBoatTriggerExit", other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
