using UnityEngine;

/// <summary>
/// Plays, on each target, every TweenGUIObject whose Name is tweenName.
/// </summary>
public class PlayTweenGUITrigger : RecursiveGUITrigger
{
	public string tweenName = string.Empty;

	protected override void OnActivate()
	{
		PlayTweens();
	}

	public void PlayTweens()
	{
		foreach ( GameObject target in targets )
		{
			if ( target == null )
			{
				continue;
			}
			foreach ( TweenGUIObject tween in target.GetComponents<TweenGUIObject>() )
			{
				if ( tween.Name == tweenName )
				{
					tween.Play();
				}
			}
		}
	}
}
