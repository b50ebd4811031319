/*
 * On activation, calls Enable or Disable, chosen by enable, on every GUITrigger component of each
 * target object.
 */
using UnityEngine;

//################################################################################
/// <summary>
/// Disable/Enable a trigger
/// </summary>
public class ToggleEnabledGUITrigger : GUITrigger
{
    public GameObject[] targets = new GameObject[0];
    public bool enable = true;


    protected override void OnActivate()
    {
        // If the targets are not assigned, exit
        if (targets != null)
        {
            // For each target
            for (int i = 0; i < targets.Length; ++i)
            {
                // Get the triggers
                GUITrigger[] triggers = targets[i] ? targets[i].GetComponents<GUITrigger>() : null;
                // A destroyed or unassigned target yields null here and is skipped.
                if (triggers != null)
                {
                    for (int t = 0; t < triggers.Length; ++t)
                    {
                        if (triggers[t] != null)
                        {
                            // Disable/enable the triggers
                            if (enable)
                            {
                                // The same state is applied on every activation rather than
                                // flipped, and if this object is among the targets, its own
                                // triggers are included.
                                triggers[t].Enable();
                            }
                            else
                            {
                                triggers[t].Disable();
                            }
                        }
                    }
                }
            }
        }
    }
}
