using UnityEngine;

/**
 * Base for triggers that affect an array of objects when the player touches them.
 * Can be (in/on)Entered, (in/on)Exited.
 */
abstract public class TriggerArrayBase : GameScript
{
	//list of objects to make things happen on
	public GameObject [] objectsToAffect;
	public bool onEnter = true;

	//cache finding the gameobject
	protected GameObject triggerObject;

	public bool oneShot = false;
	protected bool ready = true;
	
	abstract protected void AffectObject(GameObject go, int index);

	protected void Start()
	{
		// Looked up once by name. If nothing is named Player, the comparisons below never match
		// and no trigger fires.
		triggerObject = GameObject.Find("Player");

		if(triggerObject == null)
			Debug.LogWarning("Can't find player on trigger");
	}
	
	/// <summary>
	/// Exit acts only when onEnter is false, so a trigger never acts on both enter and exit.
	/// </summary>
	protected void OnTriggerExit(Collider other)
	{
		if(!onEnter && ready
		   && triggerObject == other.gameObject)
		{
			// Cleared before the objects are affected, so a oneShot trigger stays spent until
			// Reset sets ready again.
			if(oneShot)
				ready = false;
			
			for(int i=0;i<objectsToAffect.Length; i++)
				AffectObject(objectsToAffect[i],i);
		}
	}

	protected void OnTriggerEnter(Collider other) {
		if(onEnter && ready
		   && triggerObject == other.gameObject)
		{
			if(oneShot)
				ready = false;

			for(int i=0;i<objectsToAffect.Length; i++)
			{
				AffectObject(objectsToAffect[i], i);
			}

		}

	}

	/// <summary>
	/// Unity also calls Reset from the editor's Reset command, which re-arms the trigger.
	/// </summary>
	protected virtual void Reset()
	{
		ready = true;
	}

}
