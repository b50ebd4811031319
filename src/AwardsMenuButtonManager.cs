/*
 * Tracks the current page of a paged awards menu and shows or hides the left and right arrow
 * buttons as the page changes. Start must run before NextPage or PreviousPage, because both use
 * the GUIObject components it fetches.
 */
using UnityEngine;

public class AwardsMenuButtonManager : GameScript
{
	public GameObject leftButton;
	public GameObject rightButton;

	public int numPages = 3;

	private int page;
	private GUIObject left;
	private GUIObject right;

	protected void Start()
	{
		left = leftButton.GetComponent<GUIObject>();
		right = rightButton.GetComponent<GUIObject>();

		if (left == null)
		{
			Debug.LogWarning("Awards Menu button manager: left button has no GUIObject!");
		}
		if (right == null)
		{
			Debug.LogWarning("Awards Menu button manager: right button has no GUIObject!");
		}
	}

	public void NextPage()
	{
		Debug.Log("NextPage called");
		// Page stays within 0 to numPages-1. On the last page NextPage leaves it unchanged but
		// still hides the right button.
		if (page < numPages - 1)
		{
			page++;
		}

		if (page == numPages - 1)
		{
			right.Visible = false;
		}
		if (page == 1)
		{
			left.Visible = true;
		}
	}

	public void PreviousPage()
	{
		Debug.Log("PreviousPage called");
		// Visibility is set from the page before decrementing: leaving the last page shows the
		// right button, and leaving page 1 hides the left one.
		if (page == numPages - 1)
		{
			right.Visible = true;
		}
		if (page == 1)
		{
			left.Visible = false;
		}

		if (page > 0)
		{
			page--;
		}
	}
}
