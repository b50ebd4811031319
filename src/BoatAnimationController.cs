/*
 * Drives the boat's open and close animation from the player's state, and lets
 * BoatOpenCloseTrigger volumes force a state while the boat is inside them. Each LateUpdate
 * derives boatOpenClose from changes in player state and floating. It then calls OpenClose only
 * when that value differs from last frame's, so the crossfade and the player callback fire once
 * per change. Start reads BoatVars.PlayerObject, which BoatVars sets in Awake.
 */
using UnityEngine;

public class BoatAnimationController : GameScript {

	public GameObject boatAnim;
	public BoatOpenClose boatOpenClose = BoatOpenClose.OPEN;

	/// <summary>
	/// Value as of the end of the last LateUpdate; comparing against it keeps OpenClose from firing
	/// every frame.
	/// </summary>
	private BoatOpenClose prevOpenClose = BoatOpenClose.OPEN;

	private bool isBoatOpenCloseOverride = false;
	private BoatOpenClose overrideBoatOpenClose = BoatOpenClose.OPEN;

	private SideScrollPlayerController playerController;

	public float crossfadeTime = 1.0f;

	/// <summary>
	/// Starts as AIR_DIVING, so the first frame in any other state counts as a state change.
	/// </summary>
	private SideScrollPlayerController.PlayerState prevState = SideScrollPlayerController.PlayerState.AIR_DIVING;
	private bool prevIsFloating = false;

	public enum BoatOpenClose {
		OPEN,
		CLOSE
	}

	void Start() {
		playerController = BoatVars.PlayerObject.GetComponent<SideScrollPlayerController>();
		OpenClose(BoatOpenClose.OPEN);
	}

	void OnTriggerEnter(Collider other) {
		//not able to get trigger by type because this is a child
		BoatOpenCloseTrigger boatOpenCloseTrigger = other.gameObject.GetComponent<BoatOpenCloseTrigger>();
		if (boatOpenCloseTrigger) {
			isBoatOpenCloseOverride = true;
			overrideBoatOpenClose = boatOpenCloseTrigger.openOrClose;
			OpenClose(overrideBoatOpenClose);
		}
	}

	void OnTriggerExit(Collider other) {
		BoatOpenCloseTrigger boatOpenCloseTrigger = other.gameObject.GetComponent<BoatOpenCloseTrigger>();
		if (boatOpenCloseTrigger) {
			// Clearing the flag and applying boatOpenClose puts back whatever LateUpdate derived
			// while the trigger held control.
			isBoatOpenCloseOverride = false;
			OpenClose (boatOpenClose);
		}
	}

	void OpenClose(BoatOpenClose openClose) {
		switch (openClose) {
		case BoatOpenClose.OPEN:
			playerController.OnBoatOpen();
			boatAnim.animation.CrossFade("boatIdle_repeat", crossfadeTime);
			break;
		case BoatOpenClose.CLOSE:
			playerController.OnBoatClose();
			boatAnim.animation.CrossFade("boatDive_repeat", crossfadeTime);
			break;
		}
	}

	void LateUpdate() {
		switch (playerController.State) {
		case SideScrollPlayerController.PlayerState.IDLE:
			// While IDLE, a flip of IsFloating moves the boat: starting to float closes it and
			// stopping opens it.
			if (prevIsFloating) {
				if (!playerController.IsFloating) {
					boatOpenClose = BoatOpenClose.OPEN;
				}
			} else {
				if (playerController.IsFloating) {
					boatOpenClose = BoatOpenClose.CLOSE;
				}
			}
			break;
		}

		if (playerController.State != prevState) {
			switch (playerController.State) {
			case SideScrollPlayerController.PlayerState.IDLE:
				// Landing out of a dive keeps the boat closed; other returns to IDLE open it only
				// if the player is on the boat.
				if (prevState == SideScrollPlayerController.PlayerState.DIVING) {
					boatOpenClose = BoatOpenClose.CLOSE;
				} else {
					if (BoatVars.IsPlayerOnBoat) {
						boatOpenClose = BoatOpenClose.OPEN;
					}
				}
				break;
			case SideScrollPlayerController.PlayerState.JUMPING:
				boatOpenClose = BoatOpenClose.OPEN;
				break;
			case SideScrollPlayerController.PlayerState.DIVING:
				boatOpenClose = BoatOpenClose.CLOSE;
				break;
			case SideScrollPlayerController.PlayerState.GLIDING:
				break;
			case SideScrollPlayerController.PlayerState.SPEED_FLOATING:
				boatOpenClose = BoatOpenClose.CLOSE;
				break;
			case SideScrollPlayerController.PlayerState.AIR_DIVING:
				break;
			}
		}

		// Skipped during an override, yet prevOpenClose still advances below, so a change made
		// inside a trigger is applied only by OnTriggerExit.
		if (!isBoatOpenCloseOverride && prevOpenClose != boatOpenClose) {
			OpenClose(boatOpenClose);
		}
		prevOpenClose = boatOpenClose;
		prevState = playerController.State;
		prevIsFloating = playerController.IsFloating;
	}
}
