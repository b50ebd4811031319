using UnityEngine;

/**
 * Frames per second counter
 */
 public class fpsCounter : GameScript
 {
	public float updateInterval = 0.5F;
	
	private float lastInterval; // Last interval end time
	private int frames = 0; // Frames over current interval
	private float fps; // Current FPS
	public Color color = Color.black;

	// Variable for calculating average FPS
	int count = 0;
	float sumFps = 0;
	float avgFps = 0;	

	 void Start()
	 {
	 	// The cast needs debugMode to hold a bool. When it is false, Update and OnGUI don't run.
	 	enabled = (bool)GlobalVars.GetVariable("debugMode");

		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	 }
		
	 void OnGUI()
	 {
		GUI.color = color;
	 	GUILayout.Label("current: " + fps.ToString("f2"));
	 	GUILayout.Label("average: " + avgFps.ToString("f2"));
	 }
	 void Update()
	 {

	 	++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// 30 frames over 0.5 s gives 60 fps.
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;

			sumFps += fps;
			count += 1;
			
			// Averages the per-interval readings, not the individual frame times.
			avgFps = sumFps/count;
		}
	 }
 }
