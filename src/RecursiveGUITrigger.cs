using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger that acts on a list of target objects.
/// </summary>
public class RecursiveGUITrigger : GUITrigger
{
	public List<GameObject> targets = new List<GameObject>();
}
