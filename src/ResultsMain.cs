/*
 * Runs the shared scene setup, then saves the app configuration.
 */
using UnityEngine;

public class ResultsMain : SceneMain
{
	protected override void Awake()
	{
		base.Awake() ;

		AppConfigManager.Save() ;
	}
}
