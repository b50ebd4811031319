/*
 * Turns the object's renderer back on after Reset, one Update late: the first Update after Reset
 * only clears resetCalled, and the second enables the renderer.
 */
using UnityEngine;

public class SetVisible : GameScript 
{
	bool resetCalled = false;
	bool setVisible = false;
	
	protected void Update()
	{
		if (resetCalled)
		{
			resetCalled = false;
			return;
		}
		
		if (setVisible)
		{
			setVisible = false;
			gameObject.renderer.enabled = true;
		}
	}
	
	protected void Reset()
	{
		resetCalled = true;
		setVisible = true;
	}
}
