// Stand-in for the bloom image effect (BloomAndLensFlares) on a camera: nothing is rendered here,
// so it only keeps the two values CameraBloomController sets.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
	public float bloomIntensity;
	// Spelled as the callers spell it.
	public float bloomThreshhold;
}
