using UnityEngine;

[ExecuteInEditMode]
public class HUDIgnoreRect : GameScript 
{
	public enum IgnoreRectMode
	{
		PERCENT,
		PIXEL
	};
	
	public enum PixelOrigin
	{
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	};
	
	public PixelOrigin pixelOrigin;
	public IgnoreRectMode positionMode = IgnoreRectMode.PIXEL;
	public IgnoreRectMode sizeMode = IgnoreRectMode.PIXEL;
	public Camera camera;
	public Rect ignoreRect;
	
	/// <summary>
	/// The ignore rect center.
	/// </summary>
	private Vector3 ignoreRectCenter = Vector3.zero;
	/// <summary>
	/// The size of the ignore rect.
	/// </summary>
	private Vector3 ignoreRectSize = Vector3.zero;
	
	/// <summary>
	/// The percent position.
	/// </summary>
	public Vector2 percentPos = Vector2.zero;
	/// <summary>
	/// The percent size.
	/// </summary>
	public Vector2 percentSize = Vector2.zero;
	
	/// <summary>
	/// The pixel position.
	/// </summary>
	public Vector2 pixelPos = Vector2.zero;
	/// <summary>
	/// The pixel size.
	/// </summary>
	public Vector2 pixelSize = Vector2.zero;
	
	/// <summary>
	/// if true, the ignore rect will be draw over the GUI
	/// </summary>
	public bool display = true;
	/// <summary>
	/// The control the alpha when drawing
	/// </summary>
	public float alpha = 1.0f;
	
	private Vector3[] points = new Vector3[4];
	
	/// <summary>
	/// Used to draw the ignore rect box
	/// </summary>
	private Rect tempRect;
	
	/// <summary>
	/// Gets a value indicating whether this instance is ignoring.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is ignoring; otherwise, <c>false</c>.
	/// </value>
	public bool IsIgnoring { get { return Utils.CheckInRect( Input.mousePosition.x, Input.mousePosition.y, ignoreRect ); } }
	
	
	private void OnGUI()
	{
		if( display )
		{
			tempRect = ignoreRect;
			// GUI space has its origin at top-left, so y is flipped: screen height 480, y 20,
			// height 100 gives a box top at 360.
			tempRect.y = Screen.height - ignoreRect.y - ignoreRect.height;
			
			Color c = GUI.backgroundColor;
			c.a = alpha;
			GUI.backgroundColor = c;
			
			GUI.Box(tempRect, "Ignore Rect");
		}
	}

	private void Update () 
	{
		// With no camera assigned, ignoreRect keeps its inspector values.
		if( camera )
		{
			if (sizeMode == IgnoreRectMode.PIXEL)
			{
				ignoreRectSize.x = pixelSize.x;
				ignoreRectSize.y = pixelSize.y;
			}
			else if (sizeMode == IgnoreRectMode.PERCENT)
			{
				ignoreRectSize.x = percentSize.x * Screen.width;
				ignoreRectSize.y = percentSize.y * Screen.height;
			}
			
			float ignoreRectX = 0;
			float ignoreRectY = 0;
			
			if (positionMode == IgnoreRectMode.PIXEL)
			{
				// Offsets are to the rect's corner nearest the origin, and half the size moves
				// them to its center. Size (100,50) at (10,20) gives (60,45).
				ignoreRectX = pixelPos.x + ignoreRectSize.x / 2;
				ignoreRectY = pixelPos.y + ignoreRectSize.y / 2;
			}
			else if (positionMode == IgnoreRectMode.PERCENT)
			{
				ignoreRectX = percentPos.x * Screen.width + ignoreRectSize.x / 2;
				ignoreRectY = percentPos.y * Screen.height + ignoreRectSize.y / 2;
			}
			
			// Converts to bottom-left screen space, which is the space of Input.mousePosition that
			// IsIgnoring tests against. TOP_LEFT on a 480-high screen turns y 45 into 435.
			if (pixelOrigin == PixelOrigin.TOP_LEFT)
			{
				ignoreRectCenter.x = ignoreRectX;
				ignoreRectCenter.y = Screen.height - ignoreRectY;
			}
			else if (pixelOrigin == PixelOrigin.TOP_RIGHT)
			{
				ignoreRectCenter.x = Screen.width - ignoreRectX;
				ignoreRectCenter.y = Screen.height - ignoreRectY;
			}
			else if (pixelOrigin == PixelOrigin.BOTTOM_LEFT)
			{
				ignoreRectCenter.x = ignoreRectX;
				ignoreRectCenter.y = ignoreRectY;
			}
			else if (pixelOrigin == PixelOrigin.BOTTOM_RIGHT)
			{
				ignoreRectCenter.x = Screen.width - ignoreRectX;
				ignoreRectCenter.y = ignoreRectY;
			}
			
			// The center stays at least half a size inside the right and top edges, but the left
			// and bottom edges may still run off screen.
			ignoreRectCenter.x = Mathf.Clamp( ignoreRectCenter.x, 0, Screen.width - ignoreRectSize.x / 2);
			ignoreRectCenter.y = Mathf.Clamp( ignoreRectCenter.y, 0, Screen.height - ignoreRectSize.y / 2);
			
			// Sizes are clamped only after the center was computed from the unclamped size. The
			// center is set after the size, which would otherwise move it.
			ignoreRectSize.x = Mathf.Clamp( ignoreRectSize.x, 0, Screen.width );
			ignoreRectSize.y = Mathf.Clamp( ignoreRectSize.y, 0, Screen.height );
			
			ignoreRect.width = ignoreRectSize.x;
			ignoreRect.height = ignoreRectSize.y;
			ignoreRect.center = ignoreRectCenter;
		}
	}
}
