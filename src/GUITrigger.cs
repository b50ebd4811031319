using UnityEngine;

/// <summary>
/// Sits on a GUI object and calls OnActivate when the chosen event (eventType) of that object's
/// button fires, while the trigger is enabled.
/// </summary>
public class GUITrigger : MonoBehaviour
{
	public GUIEventType eventType = GUIEventType.RELEASE;

	protected virtual void Awake()
	{
	}

	public void Enable()
	{
		enabled = true;
	}

	public void Disable()
	{
		enabled = false;
	}

	protected virtual void OnActivate()
	{
	}

	/// <summary>
	/// Sent by Button to its own object. Messages reach disabled scripts too, hence the check.
	/// </summary>
	protected void OnGUIEvent( GUIEventType type )
	{
		if ( enabled && type == eventType )
		{
			OnActivate();
		}
	}
}
