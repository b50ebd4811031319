/*
 * Moves the player around a half circle of radius distFromCenter from a 0 to 1 input, easing
 * toward it each frame and tilting with the x position. It also blends crab animations and plays
 * sounds by side. OnDeath, when a GameOverSequence object exists, plays the death animation, moves
 * the player by wipeoutDistance with iTween over that clip's length, and starts
 * JetStreamEndSequenceController.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(JetStreamPlayerInput))]
public class JetStreamPlayerController : GameScript {

	private const float MAX_RADIANS = 180.0f * Mathf.Deg2Rad;
	private const float RADIANS_ADJUST = 180.0f * Mathf.Deg2Rad;

	public GameObject crab;

	public float distFromCenter = 1.0f;
	public float sensitivity = 1.0f;
	public float easePercentSpeed = .25f;
	public float easeRotationSpeed = .25f;
	public float percentX = 0.0f;

	public Vector3 wipeoutDistance = Vector3.zero;

	public PlayerSoundsController playerSounds;

	private JetStreamPlayerInput playerInput;
	public float inputPercentX = 0;

	void Start () {
		playerInput = GetComponent<JetStreamPlayerInput>();
		if (playerInput) {
			percentX = playerInput.GetInput("percentX");
		}
	}
	
	void Update () {
		//calculate new position and rotation from input
		inputPercentX = playerInput.GetInput("percentX");
		// Moves percentX by easePercentSpeed*deltaTime of the gap to the input; at 0.25 and 60
		// fps, a gap from 0 to 1 closes by about 0.004 per frame.
		percentX += ((inputPercentX - percentX) * easePercentSpeed) * Time.deltaTime;
		
		Vector3 newPos = transform.position;
		
		// Angle runs from pi at 0 to 2pi at 1, so x goes from -1 to 1 and y stays at or below 0;
		// input 0.5 gives angle 1.5pi and position (0, -distFromCenter).
		float posXValue = Mathf.Cos(percentX * MAX_RADIANS + RADIANS_ADJUST);
		float posYValue = Mathf.Sin(percentX * MAX_RADIANS + RADIANS_ADJUST);
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Screen.orientation == ScreenOrientation.LandscapeRight) {
				// Mirrors x on mobile when the screen is LandscapeRight.
				posXValue *= -1;
			}
		}
		
		newPos.x = posXValue * distFromCenter;
		newPos.y = posYValue * distFromCenter;
		
		transform.position = newPos;
		
		Vector3 newRot = Vector3.zero;
		newRot.x = transform.rotation.eulerAngles.x;
		newRot.y = transform.rotation.eulerAngles.y;
		newRot.z = ((posXValue * 360.0f) - transform.rotation.z) * easeRotationSpeed;

		transform.rotation = Quaternion.identity;
		transform.Rotate(newRot);

		//apply animations
		if (inputPercentX < 0.5f) {
			crab.animation.Blend("rightIdle", (0.5f - inputPercentX) * 4.0f, 0.5f);
			playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.JUMP);
		} else if (inputPercentX > 0.5f) {
			crab.animation.Blend("leftIdle", (inputPercentX - 0.5f) * 4.0f, 0.5f);
			playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.DIVE);
		}

	}

	void OnDeath() {
		GameObject gameOverSequence = GameObject.Find("GameOverSequence");
		if (gameOverSequence != null) {
			
			playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.DIE);
			crab.animation.CrossFade("death");
			
			Hashtable args = new Hashtable();
			args.Add("name", "wipeout");
			args.Add("amount", wipeoutDistance);
			args.Add("time", crab.animation["death"].length);
			args.Add("easetype", iTween.EaseType.easeOutBack);
			args.Add("looptype", iTween.LoopType.none);
			
			iTween.MoveBy(gameObject, args);
			
			JetStreamEndSequenceController end = gameOverSequence.GetComponent<JetStreamEndSequenceController>();
			end.Play();
			
		}
	}
}
