/*
 * Keeps one PlayerSound per key and routes key-based play, stop and pause requests to it. Awake
 * builds the list only when absent, then every entry re-resolves its SoundSource. InitSounds
 * reconciles the list with the key enum, and GetPlayerSound's linear search backs every per-key
 * call, which returns false when no entry has the key.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSoundsController : MonoBehaviour {
	public List<PlayerSound> playerSounds; 
	public GameObject defaultTarget;

	void Awake() {
		if( playerSounds == null ) {
			InitSounds();
		}
	
		InitSoundSources();
	}

	public void InitSounds() {
		// The cast works because the enum's underlying type is int; keys holds every defined key
		// value.
		int[] keys = (int[])System.Enum.GetValues(typeof(PlayerSound.PlayerSoundKeys));
		
		if( playerSounds == null ) {
			playerSounds = new List<PlayerSound>();
		}

		// Reconciling happens only when counts differ; equal counts with different keys are left
		// unchanged.
		if( keys.Length != playerSounds.Count ) {
			// More entries than keys: drop entries whose key is no longer defined.
			if( keys.Length < playerSounds.Count ) {
				for( int i = 0; i < playerSounds.Count; i ++ ) {
					bool inUse = false;
					for( int j = 0; j < keys.Length; j++ ) {
						if( (int)playerSounds[i].key == keys[j] ) {
							inUse = true;
						}
					}

					if( !inUse ) {
						playerSounds.Remove( playerSounds[i] );
						// Step back after Remove so the entry shifted into slot i is still
						// checked.
						i--;
					}
				}
			} else {
				// Fewer entries: add each missing key at its own position, e.g. if key 3 is
				// absent, a new entry is inserted at index 3.
				for( int i = 0; i < keys.Length; i++ ) {
					bool inUse = false;
					for( int j = 0; j < playerSounds.Count; j++ ) {
						if( (int)playerSounds[j].key == keys[i] ) {
							inUse = true;
						}
					}

					if( !inUse ) {
						playerSounds.Insert( i, new PlayerSound( (PlayerSound.PlayerSoundKeys)keys[i], defaultTarget, string.Empty ) );
					}
				}
			}
		}
	}

	void InitSoundSources() {
		for( int i = 0; i < playerSounds.Count; i++ ) {
			playerSounds[i].InitSoundSource();
		}
	}

	public PlayerSound GetPlayerSound( PlayerSound.PlayerSoundKeys key ) {
		int sndInd = 0;
		while( sndInd < playerSounds.Count && playerSounds[sndInd].key != key ) {
			sndInd++;
		}
		// When the key is absent sndInd equals Count, so this falls through to null.
		if( sndInd < playerSounds.Count && playerSounds[sndInd] != null ) {
			return playerSounds[sndInd];
		}

		return null;
	}

	public bool PlaySound( PlayerSound.PlayerSoundKeys key ) {
		PlayerSound sound = GetPlayerSound( key );
		if( sound != null ) {
			sound.Play();
			return true;
		} else {
			return false;
		}
	}

	public bool StopSound( PlayerSound.PlayerSoundKeys key ) {
		PlayerSound sound = GetPlayerSound( key );
		if( sound != null ) {
			sound.Stop();
			return true;
		} else {
			return false;
		}
	}

	public void StopAllSounds() {
		for( int i = 0; i < playerSounds.Count; i++ ) {
			playerSounds[i].Stop();
		}
	}

	public void PauseAllSounds() {
		for( int i = 0; i < playerSounds.Count; i++ ) {
			playerSounds[i].Pause();
		}
	}

	public bool PauseSound( PlayerSound.PlayerSoundKeys key ) {
		PlayerSound sound = GetPlayerSound( key );
		if( sound != null ) {
			sound.Pause();
			return true;
		} else {
			return false;
		}
	}

	public bool PlaySoundContinuous( PlayerSound.PlayerSoundKeys key) {
		PlayerSound sound = GetPlayerSound( key );
		if( sound != null ) {
			// Plays only when not already playing, so calling this every frame keeps a sound going
			// without restarting it; still returns true when no source is matched.
			if(sound.soundSource != null && !sound.soundSource.isPlaying){
				sound.Play();
			}
			return true;
		} else {
			return false;
		}
	}


	public SoundSource GetSoundSource( PlayerSound.PlayerSoundKeys key ) {
		PlayerSound sound = GetPlayerSound( key );
		if( sound != null ) {
			return sound.soundSource;
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// Unity calls Reset in the editor; it stops every entry's source.
	/// </summary>
	void Reset() {
		StopAllSounds();
	}
}
