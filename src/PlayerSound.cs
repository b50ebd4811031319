/*
 * Links one sound key to a SoundSource component on a target GameObject, picked by matching
 * component name against soundName, and forwards Play, Stop and Pause to it. Each forward does
 * nothing while no source is matched.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSound {
	public enum PlayerSoundKeys {
		JUMP,
		JUMP_2X,
		DIVE,
		SPEED_FLOAT,
		AIR_DIVE,
		BUMP,
		BOAT_BUMP,
		LAND_WALK,
		GLIDE_START,
		GLIDE_END,
		GLIDE_REPEAT,
		SPLASH_DOWN,
		SPLASH_UP,
		DIE,
		WATER,
		BOAT_WATER,
		BOUNCE,
		BOUNCE_BALL,
		BOUNCE_BOAT,
		BOAT_SAIL_UP,
		BOAT_SAIL_DOWN,
		LAND
	}

	public PlayerSoundKeys key;
	public GameObject target;
	public SoundSource soundSource;
	public string soundName;

	public PlayerSound( PlayerSoundKeys ky, GameObject go, string name ) {
		key = ky;
		target = go;
		soundName = name;
		// Cleared before matching, so a lookup that finds nothing leaves it null instead of
		// holding an older component.
		soundSource = null;
		InitSoundSource();
	}

	public void InitSoundSource() {
		// Scans every SoundSource on target; it can be run again to re-resolve after components
		// change.
		SoundSource[] soundSources = target.GetComponents<SoundSource>();
		for( int i = 0; i < soundSources.Length; i++ ) {
			// SoundSource.name is the sound's own name. When several components match, the
			// last one wins; when none match, the field keeps its previous value.
			if( soundSources[i].name == soundName ) {
				soundSource = soundSources[i];
			}
		}
	}

	public void Play() {
		if( soundSource != null ) {
			soundSource.Play();
		}
	}

	public void Stop() {
		if( soundSource != null ) {
			soundSource.Stop();
		}
	}

	public void Pause() {
		if( soundSource != null ) {
			soundSource.Pause();
		}
	}
}
