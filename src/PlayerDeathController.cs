/*
 * Handles the player's death. OnDeath chooses between a shield save and StartDeath, which stops
 * the whip, starts the death camera key and animation, and disables movement. While dying,
 * FixedUpdate sets Time.timeScale to 0, so Update times everything with Time.realtimeSinceStartup
 * and scrubs the death clip by hand. After fadeDelay it starts the screen fade; after
 * dyingTimeLength it restores time scale, respawns, re-enables movement and calls
 * SceneStateManager.Restore.
 */
using UnityEngine;

[RequireComponent(typeof(Spawner))]
[RequireComponent(typeof(SideScrollPlayerController))]
public class PlayerDeathController : GameScript {

	private ShieldController shield;
	private SideScrollPlayerController player;
	private Spawner spawner;

	private bool isDying = false;
	private float dyingStartTime = 0.0f;
	public float dyingTimeLength = 1.0f;
	public float dyingAnimationSpeed = 1.0f;

	private GameObject crab;
	private GameObject whip;

	public CameraKeyTrigger deathCameraKey;

	private FadeGUI guiFader;
	public GUITexture guiTexture;
	public Color guiColor = Color.black;
	public float fadeLength = 1.0f;
	public float fadeDelay = 0;
	private bool hasStartedFade = false;

	public PlayerSoundsController playerSounds;

	void Start() {
		shield = GetComponent<ShieldController>();
		player = GetComponent<SideScrollPlayerController>();
		spawner = GetComponent<Spawner>();
		
		// Both lookups use a path built from this object's name, so renaming it or its children
		// makes them fail.
		crab = GameObject.Find(name + "/Crab");
		if (crab == null) {
			Debug.LogError("can't find crab on deathcontroller");
		}
		
		whip = GameObject.Find(name + "/Whip/WhipAnim");
		if (whip == null) {
			Debug.LogError("No whip found in " + name + "!");
		}
		
		if (deathCameraKey) {
			deathCameraKey.active = false;
		}

		guiFader = new FadeGUI();
	}

	void OnDeath(string triggerType) {
		// Deaths while the spawner is spawning are ignored.
		if (spawner && spawner.IsSpawning) {
			return;
		}
		
		// An active shield absorbs an enemy hit; an obstacle kills even through a shield, which is
		// destroyed as well.
		if (triggerType == "EnemyDeathTrigger") {
			
			if (shield != null && shield.Activated) {
				Debug.Log("Saved by Shield!");
				shield.SendMessage("OnDestroyShieldItem", SendMessageOptions.DontRequireReceiver);
				
			} else {
				Debug.Log("Player Died to an enemy!");
				StartDeath();
				
			}
		} else if (triggerType == "ObstacleDeathTrigger") {
			Debug.Log("Player Died to an obstacle!");
			if (shield != null && shield.Activated) {
				shield.SendMessage("OnDestroyShieldItem", SendMessageOptions.DontRequireReceiver);
			}
			StartDeath();
			
		} else {
			Debug.Log(triggerType + " is an invalid death trigger. Use EnemyDeathTrigger or ObstacleDeathTrigger");
		}
	}
	
	void StartDeath () {
		playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.DIE);
		if (whip) {
			whip.animation.Stop();
			OnChangeWhipActive(false);
		}
		isDying = true;
		// Real time is used because a zero time scale stops Time.time while dying.
		dyingStartTime = Time.realtimeSinceStartup;
		
		if (deathCameraKey) {
			deathCameraKey.active = true;
			deathCameraKey.Start();
			deathCameraKey.Activate();
		} else {
			Debug.LogWarning("Death Camera Key not assigned in PlayerDeathController.");
		}
		
		crab.animation.Play ("death");
		
		SendMessage("OnChangeMovementEnabled", false, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnChangeWhipActive(bool enabled) {
		if (whip) {
			Renderer[] renderers = whip.GetComponentsInChildren<Renderer>();
			foreach(Renderer renderer in renderers) {
				renderer.enabled = enabled;
			}
		}
	}

	void PlayCrabAnimation() {
		AnimationState animState = crab.animation["death"];

		// Sets the clip time from real elapsed time, since a zero time scale halts normal
		// playback; with speed 1, 0.4 s after death the clip shows its 0.4 s frame.
		animState.time = (Time.realtimeSinceStartup - dyingStartTime) * dyingAnimationSpeed;

		if (animState.time > animState.length) {
			crab.animation.Stop();
		}
	}
	
	void FixedUpdate() {
		if (isDying) {
			// Freezes game time once dying; Update sets it back to 1 when the death ends.
			Time.timeScale = 0;
		}
	}
	
	void Update() {
	
		// The fader is updated each frame whether or not the player is dying.
		guiFader.Update();

		if (isDying) {
			if (!hasStartedFade && dyingStartTime + fadeDelay < Time.realtimeSinceStartup) {
				Debug.Log("Starting Fade!");
				guiFader.StartFade(guiTexture, guiColor, fadeLength, FadeGUI.FadeType.FADE_ON, true);
				hasStartedFade = true;
			}

			// With dyingTimeLength 1 and fadeDelay 0, the fade starts on the first Update after
			// death and respawn follows once more than 1 real second has passed.
			if (dyingStartTime + dyingTimeLength < Time.realtimeSinceStartup) {
				isDying = false;
				hasStartedFade = false;
				Time.timeScale = 1;
				SendMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);
				SendMessage("OnChangeMovementEnabled", true, SendMessageOptions.DontRequireReceiver);
				if (deathCameraKey) {
					deathCameraKey.active = false;
				}
				SceneStateManager.Restore();
			} else {
				PlayCrabAnimation();
			}
			return;
		}
	}
	
	protected bool Reset() {
		return true;
	}
}
