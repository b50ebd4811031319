using UnityEngine;

/// <summary>
/// A timer its owner polls: the owner calls Update every frame (or fixed step), and once Interval
/// has gone by the timer calls ElapsedEH( this, Param ), again every Interval until StopTimer.
/// </summary>
public class ParameterizedTimer
{
	public delegate void ElapsedEHDelegate( ParameterizedTimer timer, object param ) ;

	public ElapsedEHDelegate ElapsedEH = null ;

	// Interval is in seconds of game time, counted by Update from Time.deltaTime.
	public float Interval = 0f ;

	public object Param = null ;

	public string Name = string.Empty ;

	public bool Enabled
	{
		get ;
		private set ;
	}

	private float elapsed = 0f ;

	public ParameterizedTimer()
	{
	}

	public ParameterizedTimer( string name, float interval, object param, ElapsedEHDelegate handler )
	{
		Name = name ;
		Interval = interval ;
		Param = param ;
		ElapsedEH = handler ;
	}

	/// <summary>
	/// Starts counting from zero, also when the timer is already running.
	/// </summary>
	public void StartTimer()
	{
		elapsed = 0f ;
		Enabled = true ;
	}

	public void StopTimer()
	{
		Enabled = false ;
	}

	public void Update()
	{
		if ( !Enabled )
		{
			return ;
		}

		elapsed += Time.deltaTime ;
		if ( elapsed >= Interval )
		{
			elapsed -= Interval ;
			if ( ElapsedEH != null )
			{
				ElapsedEH( this, Param ) ;
			}
		}
	}
}
