using UnityEngine;

/// <summary>
/// A flip-book sprite: shows m_frames one after another, m_frameRate a second, from Start. A
/// looping one runs on; another stops on its last frame and sends OnAnimEnd.
/// </summary>
public class AnimatedSprite : Sprite
{
	public string[] m_frames = new string[0];
	public float m_frameRate = 12f;
	public bool m_loop = true;

	private float m_startTime;
	private bool m_isPlaying;

	protected override void Start()
	{
		base.Start();
		m_startTime = Time.time;
		m_isPlaying = true;
		SendMessage( "OnAnimStart", "AnimatedSprite", SendMessageOptions.DontRequireReceiver );
	}

	protected override void Update()
	{
		if ( m_isPlaying && m_frames.Length > 0 )
		{
			int frame = (int)( ( Time.time - m_startTime ) * m_frameRate );
			if ( m_loop )
			{
				frame %= m_frames.Length;
			}
			else if ( frame >= m_frames.Length )
			{
				frame = m_frames.Length - 1;
				m_isPlaying = false;
				SendMessage( "OnAnimEnd", "AnimatedSprite", SendMessageOptions.DontRequireReceiver );
			}
			Texture = m_frames[frame];
		}
		base.Update();
	}
}
