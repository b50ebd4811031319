/*
 * Keeps boat and player state in static fields, so scripts can share it without references to one
 * another. Awake records the player and boat objects, so scripts that read PlayerObject in Start
 * depend on it running first. OnDestroy calls Reset to return the flags to their starting values,
 * leaving the two objects set.
 */
using UnityEngine;

public class BoatVars : GameScript {

	public GameObject player;

	private static GameObject playerObject = null;
	private static GameObject boatObject = null;
	private static bool isPlayerOnBoat = false;
	private static bool isPlayerFollowingBoat = false;
	private static bool isBoatOnPath = false;
	/// <summary>
	/// Both in-trigger flags start true, and Reset sets them back to true rather than false.
	/// </summary>
	private static bool isPlayerInTrigger = true;
	private static bool isBoatInTrigger = true;
	private static bool isBoatFlying = false;
	private static AttachBoatToPath boatPath = null;
	private static Vector3 boatOnPathPosition = Vector3.zero;

	void Awake() {
		// A null player field here leaves PlayerObject null for every reader.
		playerObject = player;
		boatObject = gameObject;
	}

	public static GameObject PlayerObject {
		get {
			return playerObject;
		}
	}

	public static GameObject BoatObject {
		get {
			return boatObject;
		}
	}

	public static AttachBoatToPath BoatPath {
		get {
			return boatPath;
		}
		set {
			boatPath = value;
		}
	}

	public static bool IsPlayerOnBoat {
		get {
			return isPlayerOnBoat;
		}
		set {
			isPlayerOnBoat = value;
		}
	}

	public static bool IsBoatFlying {
		get {
			return isBoatFlying;
		}
		set {
			isBoatFlying = value;
		}
	}

	public static bool IsPlayerFollowingBoat {
		get {
			return isPlayerFollowingBoat;
		}
		set {
			isPlayerFollowingBoat = value;
		}
	}

	public static bool IsPlayerInTrigger {
		get {
			return isPlayerInTrigger;
		}
		set {
			isPlayerInTrigger = value;
		}
	}

	public static bool IsBoatInTrigger {
		get {
			return isBoatInTrigger;
		}
		set {
			isBoatInTrigger = value;
		}
	}

	public static bool IsBoatOnPath {
		get {
			return isBoatOnPath;
		}
		set {
			isBoatOnPath = value;
		}
	}

	/// <summary>
	/// Mirrors the field initializers; the bool it returns is always true.
	/// </summary>
	protected bool Reset() {
		isPlayerOnBoat = false;
		isPlayerFollowingBoat = false;
		isBoatOnPath = false;
		isPlayerInTrigger = true;
		isBoatInTrigger = true;
		isBoatFlying = false;
		boatPath = null;
		boatOnPathPosition = Vector3.zero;
		return true;
	}

	void OnDestroy() {
		Reset ();
	}
}
