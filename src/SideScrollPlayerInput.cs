/*
 * Turns player presses into jump and dive states for side-scrolling play. Each GetInput call polls
 * afresh: touch on iPhone and Android, mouse elsewhere, then any enabled on-screen Dive and Jump
 * buttons found under the HUD at start, which run last and overwrite the earlier result. Jump and
 * dive exclude each other, and the can flags let a held button claim its state once per press.
 */
using UnityEngine ;

public class SideScrollPlayerInput : GameScript
{
	private const string JUMP_INPUT_TYPE = "jump" ;

	private const string DIVE_INPUT_TYPE = "dive" ;

	public GameObject HUD = null ;

	public bool isJumpButtonDown = false ;

	public bool isDiveButtonDown = false ;

	/// <summary>
	/// Cleared when a press is taken and set again only on release, so a held button cannot win its
	/// state back after the other button has taken over.
	/// </summary>
	public bool canJump = false ;

	public bool canDive = false ;

	private Button m_diveButton = null ;

	private Button m_jumpButton = null ;

	private HUDIgnoreRect ignoreRect = null ;

	private Camera mainCamera = null ;

	// Use this for initialization
	private void Start ()
	{
		mainCamera = GameObject.Find( "MainCamera" ).GetComponent<Camera>() ;
		if ( HUD != null )
		{
			ignoreRect = HUD.GetComponentInChildren<HUDIgnoreRect>() ;
			Debug.Log( "found ignore rect: " + ( ignoreRect != null ) ) ;
			// Looks the buttons up by hierarchy path under an object named like the HUD; a missing
			// object leaves that button null, and GUIInput then skips it.
			var diveButtonObject = GameObject.Find( HUD.name + "/PlayerButtons/DiveButton" ) ;
			if ( diveButtonObject != null )
			{
				m_diveButton = diveButtonObject.GetComponent<Button>() ;
				if ( m_diveButton == null )
				{
					Debug.LogError( diveButtonObject.name + " does not contain a Button component." ) ;
				}
			}
			var jumpButtonObject = GameObject.Find( HUD.name + "/PlayerButtons/JumpButton" ) ;
			if ( jumpButtonObject != null )
			{
				m_jumpButton = jumpButtonObject.GetComponent<Button>() ;
				if ( m_jumpButton == null )
				{
					Debug.LogError( jumpButtonObject.name + " does not contain a Button component." ) ;
				}
			}
		}
	}

	//return whether the requested input is currently down
	public bool GetInput( string inputType )
	{
		// Input is polled again on every call, so asking for both types in one frame polls twice.
		UpdateInput() ;

		switch ( inputType )
		{
			case JUMP_INPUT_TYPE:
				return isJumpButtonDown ;

			case DIVE_INPUT_TYPE:
				return isDiveButtonDown ;

			default:
				Debug.Log( "Error: Input type requested is not available." ) ;
			break ;
		}
		return false ;
	}

	private void GUIInput()
	{

		//divebutton
		if ( m_diveButton != null )
		{
			if ( m_diveButton.IsPressed )
			{
				// Returning here also skips the jump-button check below for this poll.
				if ( ignoreRect != null && ignoreRect.IsIgnoring )
				{
					return ;
				}

				if ( canDive )
				{
					isDiveButtonDown = true ;
					isJumpButtonDown = false ;
					canDive = false ;
				}
			}
			else
			{
				canDive = true ;
				isDiveButtonDown = false ;
			}
		}

		//jumpButton
		if ( m_jumpButton != null )
		{
			if ( m_jumpButton.IsPressed )
			{
				if ( ignoreRect != null && ignoreRect.IsIgnoring )
				{
					return ;
				}

				if ( canJump )
				{
					isJumpButtonDown = true ;
					isDiveButtonDown = false ;
					canJump = false ;
				}
			}
			else
			{
				isJumpButtonDown = false ;
				canJump = true ;
			}
		}
	}

	private void TouchInput()
	{
		//if we're touching
		if ( Input.touches.Length > 0 )
		{
			//if we're touching on the right side
			if ( Input.GetTouch( Input.touches.Length - 1 ).position.x > Screen.width / 2.0 )
			{
				// Only the newest touch counts: on a 960-pixel-wide screen, x 500 is past 480 and
				// dives while x 400 jumps; touch has no can flags, so it follows the finger each
				// poll.
				isJumpButtonDown = false ;
				isDiveButtonDown = true ;
			}
			else
			{
				//if we're touching on the left side
				isDiveButtonDown = false ;
				isJumpButtonDown = true ;
			}

		}
		else
		{
			isJumpButtonDown = false ;
			isDiveButtonDown = false ;
		}

	}

	private void MouseInput()
	{
		//jumpButton
		if ( Input.GetMouseButton( 0 ) )
		{
			// Returning here also skips the right-button dive check below for this poll.
			if ( ignoreRect != null && ignoreRect.IsIgnoring )
			{
				return ;
			}

			if ( canJump )
			{
				isDiveButtonDown = false ;
				isJumpButtonDown = true ;
				canJump = false ;
			}
		}
		else
		{
			isJumpButtonDown = false ;
			canJump = true ;
		}

		//diveButton
		if ( Input.GetMouseButton( 1 ) )
		{

			if ( ignoreRect != null && ignoreRect.IsIgnoring )
			{
				Debug.Log( "ignored by ignorerect" ) ;
				return ;
			}
			if ( canDive )
			{
				isJumpButtonDown = false ;
				isDiveButtonDown = true ;
				canDive = false ;
			}
		}
		else
		{
			isDiveButtonDown = false ;
			canDive = true ;
		}
	}

	private void UpdateInput()
	{
		switch ( Application.platform )
		{
			case RuntimePlatform.IPhonePlayer:
				//running on an iOS iPhone, no accelerometer used
				TouchInput() ;
				break ;

			case RuntimePlatform.Android:
				//running on an Android
				TouchInput() ;
				break ;

			default:
				//update via keyboard or mouse click
				MouseInput() ;
				break ;
		}

		//Update with the onscreen buttons, even if we're using mouse or touch input
		if ( ( m_diveButton && m_diveButton.enabled ) || ( m_jumpButton && m_jumpButton.enabled ) )
		{
			// Runs after touch or mouse polling and overwrites their result: a pressed button can
			// claim its state, and an unpressed one clears it.
			GUIInput() ;
		}
	}
}
