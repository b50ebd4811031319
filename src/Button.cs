using UnityEngine;

/// <summary>
/// An on-screen button. It is over while the mouse or a touch is inside its screen rect, and
/// pressed while that mouse button or touch is also held. Each change is sent to its own object as
/// OnGUIEvent( GUIEventType ), which the GUITriggers there answer; RELEASE comes only when let go
/// inside. The state picks the texture shown: down, over or up (a state without a texture of its
/// own shows the up texture).
/// </summary>
public class Button : Sprite
{
	public string upTexture = string.Empty;
	public string downTexture = string.Empty;
	public string overTexture = string.Empty;
	public string offTexture = string.Empty;

	private bool m_isOver;

	public bool IsPressed { get; private set; }

	/// <summary>
	/// The texture shown when neither pressed nor over.
	/// </summary>
	protected virtual string RestTexture
	{
		get { return upTexture; }
	}

	protected override void Start()
	{
		base.Start();
		ShowState();
	}

	protected override void Update()
	{
		base.Update();

		Vector2 size = ActualSize;
		Rect rect = new Rect( ActualPosition.x, ActualPosition.y, size.x, size.y );
		bool over = false;
		bool held = false;

		// A hidden button takes no input.
		if ( Visible )
		{
			Vector3 mouse = Input.mousePosition;
			if ( Utils.CheckInRect( mouse.x, mouse.y, rect ) )
			{
				over = true;
				held = Input.GetMouseButton( 0 );
			}
			foreach ( Touch touch in Input.touches )
			{
				if ( Utils.CheckInRect( touch.position.x, touch.position.y, rect ) )
				{
					over = true;
					held = held || ( touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled );
				}
			}
		}

		bool wasPressed = IsPressed;
		bool wasOver = m_isOver;
		IsPressed = held;
		m_isOver = over;

		if ( over && !wasOver )
		{
			OnButtonEvent( GUIEventType.ROLL_OVER );
		}
		if ( held && !wasPressed )
		{
			OnButtonEvent( GUIEventType.PRESS );
		}
		else if ( !held && wasPressed && over )
		{
			OnButtonEvent( GUIEventType.RELEASE );
		}
		if ( !over && wasOver )
		{
			OnButtonEvent( GUIEventType.ROLL_OUT );
		}

		if ( held != wasPressed || over != wasOver )
		{
			ShowState();
		}
	}

	protected virtual void OnButtonEvent( GUIEventType type )
	{
		SendMessage( "OnGUIEvent", type, SendMessageOptions.DontRequireReceiver );
	}

	protected void ShowState()
	{
		string state = IsPressed ? downTexture : ( m_isOver ? overTexture : RestTexture );
		Texture = state.Length > 0 ? state : upTexture;
	}
}
