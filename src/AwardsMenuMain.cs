/*
 * Runs the shared scene setup, then sets the global "page" variable to "1".
 */
using UnityEngine;

public class AwardsMenuMain : SceneMain
{
	protected override void Awake()
	{
		base.Awake() ;
		GlobalVars.SetVariable( "page", "1" ) ; 
	}
}
