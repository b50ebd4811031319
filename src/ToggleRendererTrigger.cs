using UnityEngine;

/**
 * Fires enabled/disabled state to the specified object.
 */
public class ToggleRendererTrigger : TriggerArrayBase
{
	//tells whether this will activate or deactivate
	public bool isRendering = false;

	override protected void AffectObject(GameObject obj,int index)
	{
		// Covers the object's own renderers and those of active children; inactive children are
		// skipped.
		Renderer [] renderers = obj.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in renderers)
		{
			rend.enabled = isRendering;
		}
	}
}
