using UnityEngine;

/// <summary>
/// A world-space flip-book effect. Its renderer stays hidden until Play, which shows it and runs
/// frameCount frames at frameRate a second, then hides it again.
/// </summary>
public class AnimatedSprite3D : MonoBehaviour
{
	public int frameCount = 1;
	public float frameRate = 30f;

	private float startTime;

	public bool IsPlaying { get; private set; }

	public int Frame { get; private set; }

	protected void Start()
	{
		if ( !IsPlaying )
		{
			Utils.SetVisible( this.gameObject, false, false );
		}
	}

	public void Play()
	{
		startTime = Time.time;
		Frame = 0;
		IsPlaying = true;
		Utils.SetVisible( this.gameObject, true, false );
	}

	protected void Update()
	{
		if ( IsPlaying )
		{
			Frame = (int)( ( Time.time - startTime ) * frameRate );
			if ( Frame >= frameCount )
			{
				IsPlaying = false;
				Utils.SetVisible( this.gameObject, false, false );
			}
		}
	}
}
