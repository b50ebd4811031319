using UnityEngine;

/// <summary>
/// A screen-space GUI element drawn by the UI camera. Position is in pixels of the target screen
/// (GlobalVars "targetScreenSize") or in percent of it; each frame it is turned into ActualPosition,
/// the lower-left corner in pixels of the UI camera. Registers itself with GUIResetController, so an
/// in-place scene reset puts back the visibility, position, scale and depth it started with.
/// </summary>
public class GUIObject : MonoBehaviour, Resettable
{
	public enum HorizontalAlignmentTypes
	{
		LEFT,
		CENTER,
		RIGHT
	}

	public enum VerticalAlignmentTypes
	{
		BOTTOM,
		MIDDLE,
		TOP
	}

	/// <summary>
	/// UI_COORDINATES sizes are in target-screen units and scale with the screen and the object;
	/// SCREEN_PIXELS sizes are drawn as they are.
	/// </summary>
	public enum ScaleModeTypes
	{
		UI_COORDINATES,
		SCREEN_PIXELS
	}

	private static Camera uiCamera;

	public bool m_visible = true;
	public Vector2 m_position = Vector2.zero;
	public Vector2 m_scale = new Vector2( 1f, 1f );
	public int m_depth;
	public float m_width;
	public float m_height;
	public Sprite.PositionUnitTypes m_positionUnits = Sprite.PositionUnitTypes.PIXELS;
	public ScaleModeTypes m_scaleMode = ScaleModeTypes.UI_COORDINATES;
	public HorizontalAlignmentTypes m_horizontalAlignment = HorizontalAlignmentTypes.LEFT;
	public VerticalAlignmentTypes m_verticalAlignment = VerticalAlignmentTypes.BOTTOM;

	private bool m_startVisible;
	private Vector2 m_startPosition;
	private Vector2 m_startScale;
	private int m_startDepth;

	/// <summary>
	/// The camera of the scene object named "UICamera"; looked up again once a scene change has
	/// destroyed the last one.
	/// </summary>
	public static Camera UICamera
	{
		get
		{
			if ( uiCamera == null )
			{
				GameObject cameraObject = GameObject.Find( "UICamera" );
				if ( cameraObject != null )
				{
					uiCamera = cameraObject.camera;
				}
			}
			return uiCamera;
		}
	}

	/// <summary>
	/// Shows or hides the renderer of this object only; child GUI objects keep their own state.
	/// </summary>
	public bool Visible
	{
		get { return m_visible; }
		set
		{
			m_visible = value;
			Utils.SetVisible( this.gameObject, value, false );
		}
	}

	public Vector2 Position
	{
		get { return m_position; }
		set { m_position = value; }
	}

	public Vector2 Scale
	{
		get { return m_scale; }
		set { m_scale = value; }
	}

	public int Depth
	{
		get { return m_depth; }
		set { m_depth = value; }
	}

	public float Width
	{
		get { return m_width; }
		set { m_width = value; }
	}

	public float Height
	{
		get { return m_height; }
		set { m_height = value; }
	}

	public Sprite.PositionUnitTypes PositionUnits
	{
		get { return m_positionUnits; }
		set { m_positionUnits = value; }
	}

	public ScaleModeTypes ScaleMode
	{
		get { return m_scaleMode; }
		set { m_scaleMode = value; }
	}

	public HorizontalAlignmentTypes HorizontalAlignment
	{
		get { return m_horizontalAlignment; }
		set { m_horizontalAlignment = value; }
	}

	public VerticalAlignmentTypes VerticalAlignment
	{
		get { return m_verticalAlignment; }
		set { m_verticalAlignment = value; }
	}

	public Vector2 TargetScreenSize
	{
		get { return (Vector2)GlobalVars.GetVariable( "targetScreenSize" ); }
	}

	/// <summary>
	/// Scale times the ratio of the UI camera to the target screen, so target-screen units times
	/// ActualScale are pixels. A mirrored (negative) Scale stays negative.
	/// </summary>
	public Vector2 ActualScale
	{
		get
		{
			Vector2 target = TargetScreenSize;
			return new Vector2( Scale.x * UICamera.pixelWidth / target.x, Scale.y * UICamera.pixelHeight / target.y );
		}
	}

	/// <summary>
	/// The lower-left corner in UI camera pixels, set by CalculateActualPosition.
	/// </summary>
	public Vector2 ActualPosition { get; protected set; }

	/// <summary>
	/// The drawn size in pixels; never negative, also for a mirrored scale.
	/// </summary>
	protected Vector2 ActualSize
	{
		get
		{
			if ( ScaleMode != ScaleModeTypes.UI_COORDINATES )
			{
				return new Vector2( Width, Height );
			}
			Vector2 scale = ActualScale;
			return new Vector2( Width * Mathf.Abs( scale.x ), Height * Mathf.Abs( scale.y ) );
		}
	}

	protected virtual void Start()
	{
		m_startVisible = m_visible;
		m_startPosition = m_position;
		m_startScale = m_scale;
		m_startDepth = m_depth;
		GUIResetController.GetResetController().Add( this );

		Visible = m_visible;
	}

	protected virtual void Update()
	{
		// Without a UI camera (a movie scene, say) there is nothing to lay out against.
		if ( UICamera != null )
		{
			CalculateActualPosition();
		}
	}

	protected void OnDestroy()
	{
		GUIResetController.GetResetController().Remove( this );
	}

	/// <summary>
	/// Position marks the center, measured from the aligned screen edge (RIGHT and TOP inward from
	/// the far edge). Target-screen units become pixels by the screen ratio alone, so scaling or
	/// flipping the object does not move it.
	/// </summary>
	protected virtual void CalculateActualPosition()
	{
		Vector2 target = TargetScreenSize;
		float xValue = Position.x;
		float yValue = Position.y;

		if ( PositionUnits == Sprite.PositionUnitTypes.PERCENT )
		{
			xValue = ( Position.x / 100 ) * target.x;
			yValue = ( Position.y / 100 ) * target.y;
		}

		xValue *= UICamera.pixelWidth / target.x;
		yValue *= UICamera.pixelHeight / target.y;

		Vector2 size = ActualSize;

		if ( HorizontalAlignment == HorizontalAlignmentTypes.CENTER )
		{
			xValue = UICamera.pixelWidth / 2f + xValue;
		}
		else if ( HorizontalAlignment == HorizontalAlignmentTypes.RIGHT )
		{
			xValue = UICamera.pixelWidth - xValue;
		}

		if ( VerticalAlignment == VerticalAlignmentTypes.MIDDLE )
		{
			yValue = UICamera.pixelHeight / 2f + yValue;
		}
		else if ( VerticalAlignment == VerticalAlignmentTypes.TOP )
		{
			yValue = UICamera.pixelHeight - yValue;
		}

		ActualPosition = new Vector2( xValue - size.x / 2, yValue - size.y / 2 );
	}

	/// <summary>
	/// Puts back the state the object started with. Always reports success, so
	/// GUIResetController goes on to the next object.
	/// </summary>
	public bool Reset()
	{
		Visible = m_startVisible;
		Position = m_startPosition;
		Scale = m_startScale;
		Depth = m_startDepth;
		return true;
	}
}
