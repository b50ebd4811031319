/*
 * Each LateUpdate decides how tightly the player is tied to the boat and pushes that to
 * SideScrollPlayerController. EvaluateOverrideMovement picks an OverrideOption from the shared
 * BoatVars flags. ApplyMovementOverride then passes the boat position with matching axis flags and
 * sets IsPlayerFollowingBoat. ApplyOverrideRotation copies boatRotation while the player is
 * aboard. The order matters because ApplyMovementOverride reads the option chosen in the same
 * frame.
 */
using UnityEngine;

public class BoatController : GameScript {

	public enum OverrideOption {
		Y_AND_Z,
		Z_ONLY,
		NONE
	}

	private GameObject player;
	private SideScrollPlayerController playerController;

	public PointConstraint constraint;

	public Transform boatRotation;
	private Transform tempTrans;

	public OverrideOption overrideOption = OverrideOption.NONE;

	private Vector3 boatOffset = Vector3.zero;

	public float flyingBuffer = 10.0f;

	private bool[] axisToOverride = new bool[3];

	void Start() {
		player = BoatVars.PlayerObject;
		playerController = player.GetComponent<SideScrollPlayerController>();
		
		boatOffset = player.transform.position - transform.position;
	}

	void ApplyMovementOverride() {
		switch (overrideOption) {
		case OverrideOption.NONE:
			playerController.IsMovementOverride = false;
			BoatVars.IsPlayerFollowingBoat = false;
			playerController.OnUpdateMovementOverride(transform.position, false, false, false);
			break;
		case OverrideOption.Y_AND_Z:
			playerController.IsMovementOverride = true;
			BoatVars.IsPlayerFollowingBoat = true;
			playerController.OnUpdateMovementOverride (transform.position, false, true, true);
			break;
		case OverrideOption.Z_ONLY:
			playerController.IsMovementOverride = true;
			BoatVars.IsPlayerFollowingBoat = true;
			playerController.OnUpdateMovementOverride (transform.position, false, false, true);
			break;
		}
	}

	void EvaluateOverrideMovement() {
		if (BoatVars.IsBoatOnPath) {
			// Flying means more than flyingBuffer above the constraint target: with the default
			// 10, a boat at y 25 over a target at y 14 is flying, since 15 > 14.
			BoatVars.IsBoatFlying = tempTrans.position.y - flyingBuffer > constraint.target.transform.position.y;

			// Player in a trigger but not aboard: NONE frees them if the path allows leaving, else
			// only z stays locked; this and the next branch differ only in IsBoatInTrigger and
			// give the same result.
			if (BoatVars.IsBoatInTrigger && BoatVars.IsPlayerInTrigger && !BoatVars.IsPlayerOnBoat) {
				if (BoatVars.BoatPath.canPlayerLeavePath) {
					overrideOption = OverrideOption.NONE;
				} else {
					overrideOption = OverrideOption.Z_ONLY;
				}
			} else if (!BoatVars.IsBoatInTrigger && BoatVars.IsPlayerInTrigger && !BoatVars.IsPlayerOnBoat) {
				if (BoatVars.BoatPath.canPlayerLeavePath) {
					overrideOption = OverrideOption.NONE;
				} else {
					overrideOption = OverrideOption.Z_ONLY;
				}
			} else if (BoatVars.IsBoatFlying) {
				overrideOption = OverrideOption.Y_AND_Z;
			} else {
				overrideOption = OverrideOption.Z_ONLY;
			}
		} else {
			overrideOption = OverrideOption.NONE;
		}
	}
	
	void ApplyOverrideRotation() {
		if (BoatVars.IsPlayerOnBoat) {
			playerController.IsRotationOverride = true;
			playerController.RotationOverride = boatRotation.rotation;
		} else {
			playerController.IsRotationOverride = false;
		}
	}

	void LateUpdate() {
		// tempTrans has to be set before EvaluateOverrideMovement reads its position.
		tempTrans = transform;
		EvaluateOverrideMovement ();
		ApplyMovementOverride ();
		ApplyOverrideRotation();
	}
}
