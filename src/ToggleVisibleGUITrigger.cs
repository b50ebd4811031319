/*
 * On activation, flips the Visible flag of the GUIObject on each non-null object in the inherited
 * targets.
 */
using System;
using UnityEngine;


//################################################################################
/// <summary>
/// Toggles the visibility of any valid targets
/// </summary>
[AddComponentMenu("GUI/Triggers/Toggle Object(s) Visibility")]
public class ToggleVisibleGUITrigger : RecursiveGUITrigger
{
    // Activate the trigger
    protected override void OnActivate()
    {
        if (this.targets == null)
        {
            return;
        }

        foreach (GameObject target in this.targets)
        {
            if (target == null)
            {
                continue;
            }

            GUIObject go = target.GetComponent<GUIObject>();
            // Each target flips independently, so targets that start out of step stay out of step.
            go.Visible = !go.Visible;
        }
    }
}
