/*
 * Play stops camera bounds, the wormhole, its tweens and player input, then sets showResults and
 * starts a full-screen fade. OnGUI raises the fade alpha over fadeOutTime. Once the alpha reaches
 * 1, Update loads the next scene. Awake only logs missing references, and Play still dereferences
 * them.
 */
using UnityEngine;

public class JetStreamEndSequenceController : GameScript {
	public GameObject camera;
	public GameObject jetStream;
	public GameObject player;
	
	public float fadeOutTime = 1.0f;
	public Texture2D fadeOutTexture;
	
	public string nextScene;
	public bool showSceneLoader;
	
	/// <summary>
	/// A value of -1 means the fade has not started; OnGUI draws only when this is above zero.
	/// </summary>
	private float fadeOutStart = -1;
	private float fadeOutAlpha = 0.0f;
	
	private bool playing = false;

	void Awake() {
		if (camera == null) {
			Debug.LogError("Camera must be set!");
		}
		if (jetStream == null) {
			Debug.LogError("Jet Stream must be set!");
		}
		if (player == null) {
			Debug.LogError("Player must be set!");
		}
		
		CameraController cameraController = camera ? camera.GetComponent<CameraController>() : null;
		if (camera && cameraController == null) {
			Debug.LogError("Camera must have a CameraController component!");
		}
		
		Wormhole wormhole = jetStream ? jetStream.GetComponent<Wormhole>() : null;
		if (jetStream && wormhole == null) {
			Debug.LogError("Jet Stream must have a Wormhole component!");
		}
	}
	
	public void Play() {
		// Guards against repeated calls while the sequence runs.
		if (playing) {
			return;
		}
		playing = true;
		
		Debug.Log("Starting end sequence...");

		CameraController cameraController = camera.GetComponent<CameraController>();
		cameraController.bounds = null;
		
		Wormhole wormhole = jetStream.GetComponent<Wormhole>();
		wormhole.enabled = false;
		iTween[] tweens = jetStream.GetComponents<iTween>();
		foreach (iTween tween in tweens) {
			tween.enabled = false;
		}
		
		JetStreamPlayerController jetStreamPlayerController = player.GetComponent<JetStreamPlayerController>();
		jetStreamPlayerController.enabled = false;
		
		fadeOutStart = Time.time;
		
		string level = (string) GlobalVars.GetVariable("currentLevel");
		if (level == "lvl6") AchievementManager.GrantAchievement(AchievementTypes.AWARD_15);
		
		GlobalVars.SetVariable("showResults", true);

	}

	void OnGUI() {
		if (fadeOutStart > 0.0f) {
			// With fadeOutTime 1, the alpha is 0.5 after half a second; the clamp holds it at 1
			// afterwards.
			fadeOutAlpha = Mathf.Clamp01((Time.time - fadeOutStart) / fadeOutTime);
			Color color = GUI.color;
			color.a = fadeOutAlpha;
			GUI.color = color;
			GUI.depth = 0;
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), fadeOutTexture);
		}
	}
	
	void Update() {
		if (fadeOutAlpha >= 1.0f) {
			Debug.Log("End sequence complete.");
			
			Time.timeScale = 1.0f;
			
			// With nextScene "fmv1", this reads "fmv1Played"; if that is true, the scene becomes
			// "level_select", while a false or missing value keeps nextScene. A stored value that
			// is not a bool makes the cast throw.
			object locVisited = GlobalVars.GetVariable(nextScene + "Played");
			if (locVisited != null) {
				bool alreadyVisited = (bool) locVisited;
				if(alreadyVisited)
					nextScene = "level_select";
			} 
			
			Scene.ChangeScene(nextScene, showSceneLoader);
			
			playing = false;
		}
	}
}
