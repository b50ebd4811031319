/*
 * Widens the player's CharacterController to colliderRadius and stops it colliding with the boat's
 * controller while aboard, then restores both on exit. It acts on the OnBoatTriggerEnter and
 * OnBoatTriggerExit messages that BoatTrigger sends.
 */
using UnityEngine;

public class BoatPlayerColliderController : GameScript {

	private CharacterController playerCharController;
	private CharacterController boatCharController;
	private float playerRadius = 1.0f;
	public float colliderRadius = 1.0f;
	
	void Start() {
		playerCharController = BoatVars.PlayerObject.GetComponent<CharacterController>();
		playerRadius = playerCharController.radius;
		boatCharController = gameObject.GetComponent<CharacterController>();
	}

	void OnBoatTriggerEnter(Collider other) {
		// Only the player's own collider changes anything.
		if (other == playerCharController) {
			playerCharController.radius = colliderRadius;
			Physics.IgnoreCollision(playerCharController, boatCharController, true);
		}
	}

	void OnBoatTriggerExit(Collider other) {
		if (other == playerCharController) {
			// Restores the radius captured in Start, and collisions with the boat.
			playerCharController.radius = playerRadius;
			Physics.IgnoreCollision(playerCharController, boatCharController, false);
		}
	}
}
