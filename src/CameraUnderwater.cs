/*
 * Switches the scene fog between its saved surface values and an underwater look while this
 * object's trigger overlaps a listed collider tagged SmartWater. Start records the fog settings
 * before anything changes them, and SetShaderUp restores exactly those.
 */
using UnityEngine;

[System.Serializable]
public class CameraUnderwater : MonoBehaviour
{
	private Color savefogcolor;

	private float savefogdensity;

	private float savefogstart;

	private float savefogend;

	private bool status = true;

	private Vector3 savescale;

	public Color underwaterfogcolor = new Color(0.2240f, 0.6900f, 0.8860f, 1f);

	public float underwaterFogEndDistance = 250f;

	private bool statusunderwater;

	public GameObject[] collide;

	public virtual void Start ()
	{
		this.savefogcolor = RenderSettings.fogColor;
		this.savefogdensity = RenderSettings.fogDensity;
		this.savefogstart = RenderSettings.fogStartDistance;
		this.savefogend = RenderSettings.fogEndDistance;
		this.SetShaderUp();
	}

	public virtual void SetShaderUp ()
	{
		this.statusunderwater = false;
		RenderSettings.fogDensity = this.savefogdensity;
		RenderSettings.fogColor = this.savefogcolor;
		RenderSettings.fogStartDistance = this.savefogstart;
		RenderSettings.fogEndDistance = this.savefogend;
		this.status = false;
	}

	public virtual void SetShaderDown ()
	{
		this.statusunderwater = true;
		RenderSettings.fogDensity = 1f;
		// Fog start distance is left as it was, so underwater fog runs from the current start to
		// underwaterFogEndDistance.
		RenderSettings.fogEndDistance = this.underwaterFogEndDistance;
		RenderSettings.fogColor = this.underwaterfogcolor;
		this.status = true;
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		for (int i =0; i < collide.Length; i++)
		{
			var go = collide[i];
			// Matching is by object name plus tag, so any collider sharing a listed name counts;
			// with an empty array nothing ever matches.
			if (other.name == go.gameObject.name && other.gameObject.tag == "SmartWater")
			{
				this.statusunderwater = true;
			}
		}
	}

	public virtual void OnTriggerExit (Collider other)
	{
		for (int i =0; i < collide.Length; i++)
		{
			var go = collide[i];
			if (other.name == go.gameObject.name && other.gameObject.tag == "SmartWater")
			{
				this.SetShaderUp();
			}
		}
	}

	public virtual void OnTriggerStay (Collider other)
	{
		for (int i =0; i < collide.Length; i++)
		{
			var go = collide[i];
			if (other.name == go.gameObject.name && other.gameObject.tag == "SmartWater")
			{
				// Applied again on every stay callback, so the underwater fog persists for as long
				// as the overlap lasts.
				this.SetShaderDown();
			}
		}
	}
}
