/*
 * Runs the shared scene setup, then sets the system sleep timeout in place of the never-sleep one
 * that setup applies, and sets "levelSelectPage" to "1".
 */
using UnityEngine;

public class LevelSelectMain : SceneMain
{
	protected override void Awake ()
	{
		base.Awake() ;
		Screen.sleepTimeout = SleepTimeout.SystemSetting ;
		GlobalVars.SetVariable( "levelSelectPage", "1" ) ;
	}
}
