/*
 * Sets the player's Speed to boatSpeed on the boat trigger messages and restores the Speed read in
 * Start, looking the player up by name if BoatVars has none.
 */
using UnityEngine;

public class BoatSpeedController : GameScript {

	private GameObject player;
	private SideScrollPlayerController playerController;
	public float boatSpeed = 0.8f;
	private float playerSpeed;
	private bool isBoatSpeed = false;

	void Start() {
		player = BoatVars.PlayerObject;
		if (!player) {
			player = GameObject.Find("Player");
		}

		if (player) {
			playerController = player.GetComponent<SideScrollPlayerController>();
			playerSpeed = playerController.Speed;
		} else {
			Debug.LogError("BoatSpeedController can't find Player!");
		}
	}

	void OnBoatTriggerEnter(Collider other) {
		// The collider argument is not checked here.
		playerController.Speed = boatSpeed;
	}

	void OnBoatTriggerExit(Collider other) {
		playerController.Speed = playerSpeed;
	}
}
