/*
 * Plays a movie and, when it completes, changes to the scene named by sceneName, optionally
 * showing the scene loader.
 */
using UnityEngine;

[AddComponentMenu("GUI/Bumper Movie")]
public class BumperMovie : Movie
{
	public string sceneName = string.Empty;
	public bool showSceneLoader = true;
	
	protected override void OnComplete()
	{
		base.OnComplete();
		Scene.ChangeScene(sceneName,showSceneLoader);
	}
}
