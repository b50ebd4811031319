using UnityEngine;
using System.Collections;

/// <summary>
/// Shared single holder for a TrailRenderer that hides the trail by zeroing its time and restores
/// it later. Disable must run before EnableCoroutine, which waits one frame first.
/// </summary>
public class PlayerTrailManager {

	protected static PlayerTrailManager trailManager = null;

	public TrailRenderer Trail {
		set {
			trail = value;
		}
		
		get {
			return trail;
		}
	}

	protected TrailRenderer trail;
	protected float savedTime;

	private PlayerTrailManager () {}

	public static 	PlayerTrailManager 	GetTrailManager () {
		if( trailManager == null ) {
			trailManager = new PlayerTrailManager ();
		}
		return trailManager;
	}

	public void Disable () { 
		if( trail ) {
			// Saved first so EnableCoroutine can restore the length.
			savedTime = trail.time;  
			trail.time = 0; 
		}
	}

	public IEnumerator EnableCoroutine () { 
		yield return 0;
		trail.time = savedTime;  
	}
}
