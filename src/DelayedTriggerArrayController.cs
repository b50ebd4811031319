using UnityEngine;
using System.Collections;

/**
 * A TriggerArrayBase that affects its objects when triggered, and again through
 * DelayedAffectObject delay seconds later.
 */
abstract public class DelayedTriggerArrayController : TriggerArrayBase
{
	public float delay = 1.0f;

	abstract protected void DelayedAffectObject(GameObject go, int index);

	/// <summary>
	/// Hides the base handlers, which it calls; the test is the base's own, taken before the base
	/// spends a oneShot trigger.
	/// </summary>
	protected new void OnTriggerEnter(Collider other)
	{
		bool fires = onEnter && ready && triggerObject == other.gameObject;
		base.OnTriggerEnter(other);
		if(fires)
			StartCoroutine(AffectObjectsAfterDelay());
	}

	protected new void OnTriggerExit(Collider other)
	{
		bool fires = !onEnter && ready && triggerObject == other.gameObject;
		base.OnTriggerExit(other);
		if(fires)
			StartCoroutine(AffectObjectsAfterDelay());
	}

	private IEnumerator AffectObjectsAfterDelay()
	{
		yield return new WaitForSeconds(delay);

		for(int i=0;i<objectsToAffect.Length; i++)
			DelayedAffectObject(objectsToAffect[i], i);
	}
}
