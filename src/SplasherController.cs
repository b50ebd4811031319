/*
 * Plays splash sounds and particles when this object crosses the water trigger. Entering or
 * leaving the water arms a velocity check; the next frame in which the object has moved measures
 * that displacement. If it reaches velocitySensitivity, a sound plays and particles emit for a
 * time scaled by speed, and the continuous emitters fire again each frame until that time ends.
 */
using UnityEngine ;

public class SplasherController : GameScript
{
	public GameObject water = null ;
	public GameObject splash = null ;

	public float velocitySensitivity = 1f ;

	public GameObject[] splashEmitters = null ;
	public bool[] splashIsContinuous = null ;
	public float emitLength ;//generalized length to be jittered
	public float emitLengthJitter ;
	public float velocitySensitivityJitter ;
	private float emitStartTime = 0f ;

	private Vector3 pos = Vector3.zero ;
	private bool splashing = false ;

	private Vector3 velocity = Vector3.zero ;
	private Vector3 previousPos = Vector3.zero ;
	private float velocityRating = 0f ;
	private float ratedEmitLength = 0f ;

	public float maxDownVolume = 1f ;
	public float maxUpVolume = 1f ;
	public float downUpBias = 2f ;

	public PlayerSoundsController playerSounds = null ;

	public bool emitParticles = true ;
	private bool isCheckingVelocity = false ;
	private bool wasEnter = false ;

	// Use this for initialization
	private void Start()
	{
	}

	private void AttemptSplash( Collider other, bool isEnter )
	{
		// A null collider marks the call from Update after a move; while armed, trigger calls fall
		// through to the else branch and are ignored there.
		if ( isCheckingVelocity && other == null )
		{
			isCheckingVelocity = false ;
			// Velocity is the displacement over one frame, not divided by time.
			float velMagnitude = velocity.magnitude ;
			if ( velMagnitude >= velocitySensitivity )
			{
				splashing = true;
				emitStartTime = Time.time ;

				//rate and apply emit length:
				float low = velocitySensitivity - velocitySensitivityJitter ;
				float high = velocitySensitivity + velocitySensitivityJitter ;

				if ( isEnter )
				{
					// The tripling applies only on entry and also feeds the rating below.
					velMagnitude *= 3 ;
					//Assume a "splash down" sound is specified if it's a splash enter
					SoundSource splashDown = playerSounds.GetSoundSource( PlayerSound.PlayerSoundKeys.SPLASH_DOWN ) ;

					if ( splashDown )
					{
						splashDown.volume = Mathf.Min( maxDownVolume, velMagnitude ) ;
						splashDown.Play();

					}
					else
					{
						Debug.Log( "sound source cannot be found!" ) ;
					}
				}
				else
				{
					SoundSource splashUp = playerSounds.GetSoundSource( PlayerSound.PlayerSoundKeys.SPLASH_UP ) ;
					if ( splashUp )
					{
						// Exit volume is the magnitude over downUpBias: 1.2 with bias 2 gives 0.6,
						// capped at maxUpVolume.
						splashUp.volume = Mathf.Min( maxUpVolume, velMagnitude / downUpBias ) ;
						splashUp.Play();
					}
				}

				// Sensitivity 1 and jitter 0.5 give the band 0.5 to 1.5, so magnitude 1.2 rates
				// 0.7; values past the band clamp to 0 or 1.
				velocityRating = ( velMagnitude - low ) / ( high - low ) ;
				velocityRating = Mathf.Clamp( velocityRating, 0f, 1f ) ;

				low = emitLength - emitLengthJitter ;
				high = emitLength + emitLengthJitter ;

				// The rating maps onto the emit-length band the same way: emitLength 2 and jitter
				// 1 give 1 + 0.7 × 2 = 2.4 seconds.
				ratedEmitLength = low + velocityRating * ( high - low ) ;

				//initial splash:
				OnSplash( false ) ;
			}
		}
		else
		if ( water && other.gameObject == water && splash && isCheckingVelocity == false )
		{
			//starts checking velocity:
			isCheckingVelocity = true ;
			wasEnter = isEnter ;
			previousPos = transform.position ;
		}
	}

	private void OnTriggerEnter( Collider other )
	{
		AttemptSplash( other, true ) ;
	}

	private void OnTriggerExit( Collider other )
	{
		AttemptSplash( other, false ) ;
	}

	private void OnSplash( bool continuous )
	{
		pos = transform.position ;
		pos.y = 0 ;
		splash.transform.position = pos ;
		if ( emitParticles )
		{
			for ( int i = 0; i < splashEmitters.Length; ++i )
			{
				// A one-off splash fires every emitter, while a continuous one fires only the
				// flagged ones, so splashIsContinuous needs an entry for each emitter.
				if ( continuous == false || splashIsContinuous[i] )
				{
					if ( splashEmitters[i] && splashEmitters[i].particleEmitter )
					{
						splashEmitters[i].particleEmitter.Emit() ;
					}
				}
			}
		}
	}

	// Update is called once per frame
	private void Update()
	{
		//if needed, velocity is checked here:
		if ( isCheckingVelocity )
		{
			// Waits for the first frame with movement, so a still object stays armed.
			if ( transform.position.Equals( previousPos ) == false )
			{
				velocity = transform.position - previousPos ;
				AttemptSplash( null, wasEnter ) ;
			}
		}

		//handling continuous splash below:
		if ( splashing )
		{
			// Ends once ratedEmitLength seconds have passed since the splash began.
			if ( ratedEmitLength + emitStartTime < Time.time )
			{
				splashing = false ;
			}

			if ( splashing )
			{
				OnSplash( true ) ;
			}
		}
	}
}
