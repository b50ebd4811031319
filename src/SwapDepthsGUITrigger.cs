/*
 * When activated, exchanges the Depth values of this object's GUIObject and the target's
 * GUIObject, doing nothing if target is null.
 */
using UnityEngine;


public class SwapDepthsGUITrigger : GUITrigger
{
    public GameObject target;

    protected override void OnActivate()
    {
        if (target == null)
        {
            return;
        }

        GUIObject swapper = this.gameObject.GetComponent<GUIObject>();
        if (swapper == null)
        {
            Debug.LogError(this.name + " is not a GUI object!");
            return;
        }

        GUIObject swappee = target.GetComponent<GUIObject>();
        if (swappee == null)
        {
            Debug.LogError(target.name + " is not a GUI object!");
            return;
        }

        // Get the temporary depth
        int tmp = swapper.Depth;

        // Swap
        swapper.Depth = swappee.Depth;
        // tmp holds the old depth, so depths 2 and 5 become 5 and 2.
        swappee.Depth = tmp;
    }
}
