using UnityEngine;

public class ForceEnableTrigger : GameScript {
	
	
	/*
	 * The force volumes to activate when a trigger object enters this trigger.
	 */
	
	public GameObject[] forcesToEnable;
	
	
	/*
	 * A list of game objects that can set off this trigger. If the user does
	 * not fill this array, then _any_ Collider that enters the trigger will
	 * activate the objects in forcesToEnable.
	 */
	
	public GameObject[] triggerObjects;

	
	// Use this for initialization
	void Start () {
		foreach(GameObject obj in forcesToEnable)
		{
			// This only logs; the object is still switched on when the trigger fires.
			if(obj.GetComponent<ForceVolumeController>() == null)
			{
				Debug.LogError("ForceEnableTrigger parameter 'forcesToEnable' must only " +
					"contain GameObjects that are ForceVolumes.");
			}
		}
		
		if(triggerObjects.Length == 0)
		{
			Debug.LogWarning("Warning: ForceEnableTrigger has no triggerObjects. It will " +
				"allow any Collider to trigger it.");
		}
	}
	
	
	/*
	 * Check if go is in triggerObjects. If it is, return true; otherwise, return false.
	 */
	
	private bool FindTrigger(GameObject go)
	{
		foreach(GameObject obj in triggerObjects)
		{
			// Matches the entered collider's own GameObject only, not its parents.
			if(obj == go)
			{
				return true;
			}
		}
		
		return false;
	}
	
	
	/*
	 * Activate the objects in forcesToEnable when a trigger object enters the trigger.
	 */
	
	void OnTriggerEnter(Collider other)
	{
		// An empty triggerObjects lets any collider through, matching the warning in Start.
		if(triggerObjects.Length == 0 || FindTrigger(other.gameObject))
		{
			foreach(GameObject obj in forcesToEnable)
			{
				// Objects already active are simply set active again, so repeated entries do
				// nothing new.
				obj.active = true;
			}
		}
	}
}
