using UnityEngine;

/**
 * Sends "OnChangeTimersEnabled".
 */ 
public class ToggleTimersTrigger : DelayedTriggerArrayController
{
	//enables and disables the timers. if onDelayTimersEnabled is true then the timers will resume after the delay
	public bool timersEnabled = true;
	public bool onDelayTimersEnabled = true;

	//tells the object to stop it's current timer. if onDelayStopTimers is true then the current timers will stop after the delay
	public bool stopTimers = false;
	public bool onDelayStopTimers = false;

	override protected void AffectObject(GameObject obj,int index)
	{
		// Sent on every trigger. DontRequireReceiver lets objects without a timer handler ignore
		// it without an error.
		obj.SendMessage("OnChangeTimersEnabled", timersEnabled, SendMessageOptions.DontRequireReceiver);

		if(stopTimers)
			obj.SendMessage("OnChangeTimersStopped", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Runs once the delay ends, so the onDelay values decide the final timer state.
	/// </summary>
	override protected void DelayedAffectObject(GameObject obj, int index)
	{
		obj.SendMessage("OnChangeTimersEnabled", onDelayTimersEnabled, SendMessageOptions.DontRequireReceiver);

		if(onDelayStopTimers)
			obj.SendMessage("OnChangeTimersStopped", SendMessageOptions.DontRequireReceiver);
	}
}
