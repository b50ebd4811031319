/*
 * Sets global fog from this component's enabled flag before its camera renders, then restores the
 * saved value afterwards.
 */
using UnityEngine;

//Per Layer Fog
[AddComponentMenu("Rendering/Fog Layer")]
[RequireComponent(typeof(Camera))]

public class FogLayer : MonoBehaviour
{
    bool revertFogState;

    void OnPreRender ()
    {
        revertFogState = RenderSettings.fog;
        RenderSettings.fog = enabled;
    }

    void OnPostRender ()
    {
        RenderSettings.fog = revertFogState;
    }
}
