/*
 * Holds one lazily created, shared list of Resettable objects, got through GetResetController, and
 * resets them in the order they were added.
 */
using System.Collections.Generic;

public class GUIResetController
{
	private List<Resettable> objectsToReset;
	private static GUIResetController GUIReset;
	
	private GUIResetController()
	{
		objectsToReset = new List<Resettable>();
	}
	
	public static GUIResetController GetResetController()
	{
		if( GUIReset == null )
			GUIReset = new GUIResetController();
			
		return GUIReset;
	}
	
	public void Add(Resettable toAdd)
	{
		objectsToReset.Add(toAdd);
	}
	
	public bool Remove(Resettable toRemove)
	{
		return objectsToReset.Remove(toRemove);
	}
	
	public void RemoveAt(int index)
	{
		// An index outside the list is ignored.
		if( index >= 0 && index < objectsToReset.Count )
		{
			objectsToReset.RemoveAt(index);
		}
	}
	
	public bool ResetGUIs()
	{
		bool ret = true;
		
		for( int i = 0; i < objectsToReset.Count; i++ )
		{
			// With &&, once one Reset returns false, the rest are skipped and false is returned.
			ret = ret && objectsToReset[i].Reset();
		}
		
		return ret;
	}
}
