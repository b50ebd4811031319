using UnityEngine;
public class PathTween: GameScript
{
	int loopCount;
	public bool autoStart = true;
	
	public int numLoops;
	private float pauseTime = -1.0f;
	public bool playing { get; protected set; }
	public Vector3[] path;
	
	private float startTime = -1.0f;
	/// <summary>
	/// Amount of time for tweened motion to play out.
	/// </summary>
	public float time = 1.0f;


	/// <summary>
	/// Offset added to every point of the path.
	/// </summary>
	public Vector3 variance = Vector3.zero;
	protected float progress;
	
	protected virtual void Start()
	{
        if (autoStart)
        {
            Play();
        }
	}
	
	protected virtual Vector3[] ApplyVariation()
	{
		if (variance == Vector3.zero) {
			return this.path;
		}
		Vector3[] path = new Vector3[this.path.Length];
		for (int i = 0; i < this.path.Length; i++) {
			path[i] =
				new Vector3(
					this.path[i].x + variance.x,
				this.path[i].y + variance.y,
				this.path[i].z + variance.z);
		}
		return path;
	}
	
	    /// <summary>
	/// Pauses tweening when called
	/// </summary>
	public void Pause()
	{
		pauseTime = Time.time;
		playing = false;
	}
    //Starts running tween.
	public void Play()
	{
		// Negative startTime means a fresh start, after Stop or before the first Play.
		if (startTime < 0) {
			loopCount = numLoops;
			progress = 0;
			startTime = Time.time;
		} else if (pauseTime >= 0) {
			// Shifts the start by the paused span so progress resumes where Pause left it; a
			// running tween keeps its start.
			startTime += Time.time - pauseTime;
			pauseTime = -1;
		}
		playing = true;
	}

	/// <summary>
	/// Stops the Tween.
	/// </summary>
	public void Stop()
	{
		startTime = -1;
		playing = false;
	}
	/// <summary>
	/// Updates this instance each frame.
	/// </summary>
	protected virtual void Update()
	{
		if (!playing) {
			return;
		}
		Vector3[] path = ApplyVariation();
		progress = (Time.time - startTime) / time;
		if (progress > 1) {
			if (loopCount == 0) {
				progress = 1;
			} else {
				// Keeps this frame's overshoot, e.g. time 2 and 2.2 s elapsed gives 0.1.
				progress = progress - 1;
				// Negative numLoops is never decremented to zero, so it loops forever.
				if(loopCount > 0)
                {
					loopCount--;
                }
				startTime += time;
			}
		}
		iTween.PutOnPath(this.gameObject, path, progress);
	}
}
