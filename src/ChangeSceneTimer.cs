/*
 * Switches to sceneName once time seconds have passed since Start; a time of zero or less turns
 * the switch off.
 */
using UnityEngine;

public class ChangeSceneTimer : GameScript {

	public float time;
	private float startTime;

	public string sceneName = string.Empty;
	public bool showSceneLoader = true;

	private void Start () {
		startTime = Time.time;
	}

	private void Update () {
		if(time > 0f && (Time.time - startTime) >= time){
			Scene.ChangeScene(sceneName, showSceneLoader);
		}
	}
}
