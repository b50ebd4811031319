using UnityEngine;

/// <summary>
/// Mirrors the child renderer's visibility onto the collector and collider, so the whip can be
/// collected only while it is shown.
/// </summary>
[RequireComponent( typeof( Collector ) )]
[RequireComponent( typeof( Collider ) )]
public class WhipCollectorController : GameScript
{
	private Collector collector ;
	private Renderer whipRenderer = null ;
	private bool isRendering = false ;

	// Use this for initialization
	private void Start ()
	{
		collector = GetComponent<Collector>() ;
		whipRenderer = GetComponentInChildren<Renderer>() ;
		isRendering = whipRenderer.enabled ;
		collector.enabled = collector.isScriptActive = collider.enabled = isRendering ;
	}

	// Update is called once per frame
	private void Update ()
	{
		// Polled each frame, and acted on only when visibility flips.
		if ( whipRenderer.enabled != isRendering )
		{
			isRendering = whipRenderer.enabled ;
			/* enable/disable collector when this object is enable/disabled*/
			collector.enabled = collider.enabled = isRendering ;
			collector.isScriptActive = isRendering ;
		}
	}
}
