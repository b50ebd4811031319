/*
 * Plays the named animation once after a random delay between zero and maxStagger seconds, using a
 * timer that Update ticks each frame.
 */
using UnityEngine;

/*! \brief  Plays an animation after a random number of seconds less than maxStagger */
[RequireComponent(typeof(Animation))]


public class RandomAnimationStagger : GameScript 
{
    private ParameterizedTimer timer = null;

    public string animationToPlay = string.Empty;
	public float maxStagger = 1.0f;
	
	
	private void Start()
	{
		timer = new ParameterizedTimer("randomAnimationTimer", Random.Range(0.0f, maxStagger), null, PlayStaggeredAnimation);
		timer.StartTimer();
	}
	
	private void PlayStaggeredAnimation(ParameterizedTimer t, object param)
	{
		animation.Play(animationToPlay);
		timer.StopTimer();
		// Clearing the field makes Update stop ticking the timer, so the animation plays only
		// once.
		timer = null;
	}
	
	private void Update()
	{
		if (timer != null) 
		{
			timer.Update();
		}
	}
}
