using UnityEngine;

/**
 * Multi-setting trail renderer.
 */
[RequireComponent(typeof(TrailRenderer))]
public class MultipliedTrailRenderer : GameScript {
	
	// Name of the global variable to check for multiplier values.
	private const string MULTIPLIER_NAME = "multiplier";
	
	/**
	 * Available settings for the trail renderer.
	 */
	[System.Serializable]
	public class TrailSettings {
		public bool Autodestruct;
		public bool CastShadows = true;
		public Color[] Colors = new Color[5] { Color.white, Color.white, Color.white, Color.white, Color.white };
		public float EndWidth = 1f;
		public Transform LightProbeAnchor;
		public Material[] Materials = new Material[1];
		public float MinVertexDistance = 0.1f;
		public int MinMultiplierValue;
		public bool ReceiveShadows = true;
		public float StartWidth = 1f;
		public float Time = 5f;
		public bool UseLightProbes;
	}
	
	/**
	 * A collection of settings for the trail renderer. Multiple settings can be useful
	 * when you'd like to change the trail's settings when a player's multiplier changes.
	 */
	[SerializeField] public TrailSettings[] Settings;
	
	// The currently active setting.
	[SerializeField] public TrailSettings activeSetting;
	
	// The trail renderer component.
	[SerializeField] private TrailRenderer trail;
	
	void Awake()
	{
		trail = gameObject.GetComponent<TrailRenderer>();
		
		//  If we couldn't find a trail component, log an error.
		if (trail == null)
		{
			Debug.LogError("No TrailRenderer component found on " + gameObject.name);
		}
	}
	
	// Check multiplier and switch trail settings if necessary.
	void Update()
	{
		if (!GlobalVars.Exists(MULTIPLIER_NAME))
		{
			Debug.LogWarning("No GlobalVar found with name: multiplier");
			return;
		}
		TrailSettings currentSetting = null;
		int multiplier = (int)GlobalVars.GetVariable(MULTIPLIER_NAME);
		
		foreach (TrailSettings setting in Settings)
		{
			if (setting == null) continue;
			if (multiplier >= setting.MinMultiplierValue &&
				(currentSetting == null || setting.MinMultiplierValue > currentSetting.MinMultiplierValue))
			{
				currentSetting = setting;
			}
		}
		
		// Applied on a change of setting, and again where a spawn's PlayerTrailManager left another time
		// on the shown trail; while a spawn hides the trail (time 0) its time is left alone.
		if (currentSetting != null && (currentSetting != activeSetting || (trail.time != 0 && trail.time != currentSetting.Time)))
		{
			activeSetting = currentSetting;
			trail.autodestruct = currentSetting.Autodestruct;
			trail.castShadows = currentSetting.CastShadows;
			trail.endWidth = currentSetting.EndWidth;
			trail.lightProbeAnchor = currentSetting.LightProbeAnchor;
			trail.materials = currentSetting.Materials;
			trail.receiveShadows = currentSetting.ReceiveShadows;
			trail.startWidth = currentSetting.StartWidth;
			if (trail.time != 0) trail.time = currentSetting.Time;
			trail.useLightProbes = currentSetting.UseLightProbes;
		}
	}
}
