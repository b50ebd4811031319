/*
 * Each frame, copies SmartWaterBrain.causticsTexture into the projector material, so the
 * projection tracks that static field.
 */
using UnityEngine;

[System.Serializable]
public class ProjectorRotateCaustics : MonoBehaviour
{
	public Projector projector;

	public virtual void Start ()
	{
		this.projector = (Projector) GetComponent(typeof(Projector));
	}

	public virtual void Update ()
	{
		projector.material.SetTexture("_MainTex", SmartWaterBrain.causticsTexture);
	}
}
