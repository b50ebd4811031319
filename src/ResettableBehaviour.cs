using UnityEngine;

/// <summary>
/// Base Reset that returns true; subclasses override it.
/// </summary>
public class ResettableBehaviour : GameScript
{
	private bool needsReset ;

	public virtual bool Reset()
	{
		return true ;
	}
}
