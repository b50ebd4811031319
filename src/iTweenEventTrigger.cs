using UnityEngine;

/**
 * This script handles and itween trigger.
 */
[RequireComponent(typeof(Collider))]
public class iTweenEventTrigger : DelayedTriggerArrayController
{
	public string [] tweenNameArray;
	public string [] delayTweenNameArray;

	/// <summary>
	/// tweenNameArray pairs with objectsToAffect by index. A shorter array or a null entry plays
	/// nothing for that object.
	/// </summary>
	override protected void AffectObject(GameObject obj,int index)
	{
		// If there's a tween name for this object, call it.
		if(tweenNameArray.Length > index && tweenNameArray[index] != null)
		{
			// Tween Names
			iTweenEvent[] iTweenEvents = obj.GetComponents<iTweenEvent>();
			int foundIndex = -1;
			for(int i=0; i<iTweenEvents.Length; ++i)
			{
				// The first exact name match is played; later components with the same name are
				// ignored.
				if(iTweenEvents[i].tweenName.Equals(tweenNameArray[index]))
				{
					foundIndex = i;
					break;
				}
			}

			if(foundIndex != -1)
			{
				// Play the animation
				iTweenEvents[foundIndex].Play();
			}
			else
				Debug.LogError("Error: Could not find iTweenEvent named '" + tweenNameArray[index] + "' on GameObject " + obj.name);
		}
	}

	/// <summary>
	/// Same lookup as AffectObject, but uses delayTweenNameArray and runs after the delay.
	/// </summary>
	override protected void DelayedAffectObject(GameObject obj, int index)
	{
		// If there's a tween name for this object, call it.
		if(delayTweenNameArray.Length > index && delayTweenNameArray[index] != null)
		{		
			// Tween Names
			iTweenEvent[] iTweenEvents = obj.GetComponents<iTweenEvent>();
			int foundIndex = -1;
			for(int i=0; i<iTweenEvents.Length; ++i)
			{
				if(iTweenEvents[i].tweenName.Equals(delayTweenNameArray[index]))
				{
					foundIndex = i;
					break;
				}
			}
			
			if(foundIndex != -1)
			{
				// Play the animation
				iTweenEvents[foundIndex].Play();
			}
			else
				Debug.LogError("Error: Could not find iTweenEvent named '" + delayTweenNameArray[index] + "' on GameObject " + obj.name);
		}
	}
}
