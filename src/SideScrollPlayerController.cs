/*
 * Drives a side-scrolling player character through a CharacterController. Update reads input into
 * a PlayerState machine (idle, jumping, diving, air diving, speed floating, gliding). Each
 * FixedUpdate calls UpdateMovement, which advances the current state, applies gravity above y = 0
 * and buoyancy at or below it, adds force volumes, and moves by a velocity smoothed half-way each
 * step. After the move it snaps z to the nearest lane, tilts toward the ground, places the ball,
 * and picks sounds and crab, ball and whip animations by comparing state with prevState. Path
 * tweens, position and rotation overrides, animation overrides and the timers in timerList can
 * pause or replace parts of this flow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(SideScrollPlayerInput))]
public class SideScrollPlayerController : GameScript
{
    public float globalMultiplier = 1;
	
	SideScrollPlayerInput playerInput;
	
	/// <summary>
	/// Air-dive tuning. The start value is subtracted from velocity.y once when AirDive begins. The
	/// acceleration is subtracted every fixed step while the state is AIR_DIVING.
	/// </summary>
	public float airDiveSpeedStart = 10;
	public float airDiveAcceleration = 2;
	/// <summary>
	/// Speed-float tuning. The start value is added to velocity.y on entry, and the acceleration is
	/// added every step while y is at or below 0. A speed float can only begin at or below
	/// speedFloatMinHeight.
	/// </summary>
	public float speedFloatSpeedStart = 4;
	public float speedFloatAcceleration = 4;
	public float speedFloatMinHeight = -1;
	/// <summary>
	/// Each jump start sets velocity.y to jumpSpeedStart. Holding jump adds jumpIncreaseSpeedStart
	/// per step until jumpSpeed reaches jumpSpeedMax1 (first jump) or jumpSpeedMax2 (later jumps).
	/// With the defaults, 15 already exceeds the cap of 1, so the first held step sets jumpSpeed to
	/// 1 and adds no velocity.
	/// </summary>
	public float jumpSpeedStart = 15;
	public float jumpSpeedMax1 = 1;
	public float jumpSpeedMax2 = 1;
	/// <summary>
	/// Jumps allowed per airborne sequence. Gliding is only offered once jumpAmount equals this
	/// value, and only while glideAmount is below glideAmountMax.
	/// </summary>
	public int jumpAmountMax = 2;
	public int glideAmountMax = 1;
	public float jumpIncreaseSpeedStart = 4;
	public float jumpIncreaseSpeedMin = 0.001f;
	
	/// <summary>
	/// ApplyMovementOverride writes movementOverride as the player position after each movement
	/// step. Any axis whose flag in movementAxisToOverride is false keeps its current position. The
	/// array must have three entries, and OnUpdateMovementOverride recreates it if it does not.
	/// </summary>
	public Vector3 movementOverride = Vector3.zero;
	public bool[] movementAxisToOverride = new bool[3];
	public bool isMovementOverride = false;
	
	/// <summary>
	/// Applied to the crab child's rotation, not this object's, by ApplyRotationOverride.
	/// rotationCorrectSpeed is the Slerp fraction per fixed step that ApplyRotationCorrection uses
	/// to pull both back to their start rotations.
	/// </summary>
	public Quaternion rotationOverride = Quaternion.identity;
	public bool isRotationOverride = false;
	public float rotationCorrectSpeed = 1f;
	
	/// <summary>
	/// Set by OnChangeSpawnPosition and applied only when SpawnSideScroller runs.
	/// </summary>
	Vector3 spawnPosition = Vector3.zero;

	/// <summary>
	/// Blocks a second air dive. Set when an air dive starts, on water entry and on some landings;
	/// cleared by SpeedFloat and by the first jump of a sequence.
	/// </summary>
	bool hasAirDived;
	/// <summary>
	/// Set when a speed float starts. Cleared when the float surfaces, by Dive, and on spawn.
	/// </summary>
	bool hasSpeedFloated;
	bool wasFloating;
	float jumpSpeed;
	int jumpAmount;
	bool hasGlided;
	int glideAmount;
	/// <summary>
	/// Time.time at glide start. ApplyGlide and the jiggle cross-fade measure elapsed time from it
	/// against glideMinTimeLength and glideMaxTimeLength.
	/// </summary>
	float glideTimeStart;
	public Transform spawnPoint;
	GameObject ball;
	GameObject crab;
	public GameObject water;
	CharacterController controller;
	Vector3 currentPosition = Vector3.zero;
	
	/**
	 * check the state types
	 */
	public PlayerState State
	{
		get
		{
			return state;
		}
	}
	
	public bool IsFloating
	{
		get
		{
			return isFloating;
		}
	}

    public bool IsFalling
    {
        get
        {
            return isFalling;
        }
    }

    /// <summary>
    /// Uses a fixed height test, not contact: true only while below y = 3 and in IDLE.
    /// </summary>
    public bool IsOnBall
    {
        get
        {
            return transform.position.y < 3 &&
                this.State == PlayerState.IDLE;
        }
    }

	/// <summary>
	/// When false, Update skips UpdateInput entirely, but physics still runs in FixedUpdate.
	/// </summary>
	bool inputEnabled = true;
	bool diveButtonReleased = true;
	/// <summary>
	/// Copied from state at the end of each UpdateMovement, so during the next step it holds last
	/// step's state; animation and sound logic detect transitions by comparing it with state.
	/// </summary>
	PlayerState prevState = PlayerState.IDLE;

	public enum JumpMode
	{
		START,
		INCREASE,
	}
	
	public enum PlayerState
	{
		JUMPING,
		DIVING,
		IDLE,
		AIR_DIVING,
		SPEED_FLOATING,
		GLIDING,
	}
        

	public float speed = 15;
	public Vector3 Velocity
	{
		get
		{
			return velocity;
		}
		set
		{
			velocity = value;
		}
	}
	public float Speed
	{
		get
		{
			return speed;
		}
		set
		{
			speed = value;
		}
	}
	/// <summary>
	/// ApplyAutoMove adds autoMoveDirection * speed to velocity only once, in Start and in
	/// ResetPath. Changing this flag later does not remove velocity already added.
	/// </summary>
	public bool autoMoveEnabled = true;
	public Vector3 autoMoveDirection = Vector3.right;
    public PlayerState PrevState
    {
        get
        {
            return prevState;
        }
    }

    public bool IsMovementOverride
    {
        get
        {
            return isMovementOverride;
        }
        set
        {
            isMovementOverride = value;
        }
    }

    public bool IsRotationOverride
    {
        get
        {
            return isRotationOverride;
        }
        set
        {
            isRotationOverride = value;
        }
    }

    public Quaternion RotationOverride
    {
        get
        {
            return rotationOverride;
        }
        set
        {
            rotationOverride = value;
        }
    }
	
	public PlayerState state = PlayerState.IDLE;
	/// <summary>
	/// True until jump is pressed. Every step in which jump is held ends with it false, and the
	/// first step without jump sets it back to true, so "released" branches only fire on a fresh
	/// press.
	/// </summary>
	bool jumpButtonReleased = true;
	
	/// <summary>
	/// With the default of 0, ApplyDive adds no downward speed; DIVING then relies on the other
	/// forces.
	/// </summary>
	public float diveSpeed = 0;
	public float diveSpeedMax = 1;
	public float groundRotateSpeed = 0.2f;
	
	/// <summary>
	/// While gliding, velocity.y is set to -glideSpeed + glideLiftSpeed * Clamp01(liftFactor), and
	/// liftFactor drops by glideFalloffSpeed each step. With the defaults, the first step gives
	/// -0.1 + 0.9 = 0.8. After ten steps liftFactor reaches 0 and the descent is -0.1.
	/// </summary>
	public float glideSpeed = 0.1f;
	public float glideMaxTimeLength = 3f;
	public float glideDropSpeed = 1;
	public float glideLiftSpeed = 1;
	public float glideFalloffSpeed = 0.1f;
	public float glideMinTimeLength = 0.8f;
	float liftFactor = 1;
    public float glideAttemptTimeLength = 0.1f;
    /// <summary>
    /// When true, holding jump through a fully charged final jump also calls Glide, without a fresh
    /// press.
    /// </summary>
    public bool isGlideJumpHold = true;
	
	/// <summary>
	/// A per-step displacement, not per second: after smoothing it is passed straight to
	/// controller.Move once per fixed step.
	/// </summary>
	public Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Each component moves half-way toward velocity every step. From 0 toward 15 it goes 7.5, then
	/// 11.25, then 13.125.
	/// </summary>
	public Vector3 smoothedVelocity = Vector3.zero;
	
	/// <summary>
	/// Gravity rises linearly from gravityMin at y = 0 to gravityMax at gravityMaxHeight and stays
	/// at gravityMax above that height.
	/// </summary>
	public float gravityMax = 3;
	public float gravityMin;
	public float gravityMaxHeight = 2;
	
	/// <summary>
	/// Buoyancy rises from bouyancyMin at y = 0 to bouyancyMax at depth bouyancyMaxHeight.
	/// Mathf.Lerp clamps its factor, so it stays at the maximum deeper than that.
	/// </summary>
	public float bouyancyMax = 2;
	public float bouyancyMin;
	public float bouyancyMaxHeight = 3;
	
	/// <summary>
	/// All of these are divisors. Gravity is divided by airFriction and buoyancy by waterFriction.
	/// velocity.y is divided by dampenFriction every step and by splashFriction once on entering
	/// the water trigger.
	/// </summary>
	public float waterFriction = 1.2f;
	public float airFriction = 1.05f;
	public float dampenFriction = 1.02f;
	public float splashFriction = 3;
	/// <summary>
	/// Position at the end of the previous movement step. OnBump restores it, and the animation and
	/// sound code compares it with the current position to detect crossings of y = 0.
	/// </summary>
	Vector3 prevPosition = Vector3.zero;
	
	public float ballLeaveDistance = 10;
	/// <summary>
	/// ballY is the target ball height chosen this step. prevBallY is last step's drawn height,
	/// used to smooth the ball half-way each step.
	/// </summary>
	float ballY;
	float prevBallY;
	/// <summary>
	/// x is the ball trigger's x scale and y its ballLeaveHeight, both stored by
	/// OnBallTriggerEnter.
	/// </summary>
	Vector2 ballDistance = Vector2.zero;
    bool isBallLeaving;
    bool isBallReturning;
	public GameObject ballTrigger;
	public GameObject levelMesh;
	bool isCollisionStopped;
	/// <summary>
	/// After a bobbing restart, the ball follows a fading cosine around its rest height for
	/// ballBobbingTime seconds; ApplyBallBobbing computes it.
	/// </summary>
	public float ballBobbingMagnitude = 3;
    float ballBobbingY;
	public float ballBobbingTime = 1;
    float ballBobbingStartTime;
    public float ballBobbingFreq = 7f;
	
	public float buoyancy = 0;
	public float gravity = 0;
	
	/// <summary>
	/// Active force volumes. forceCapReachedDict has an entry only for CapPosition forces, keyed by
	/// Id, and is true once that force's position cap has been reached.
	/// </summary>
	private List<ForceVolumeData> forceList;
	private Dictionary<int, bool> forceCapReachedDict;
	
	bool movementEnabled = true;
	/// <summary>
	/// Rest height of the ball above the water object's y position.
	/// </summary>
	public float ballRestHeight = 1;
	
	GameObject whip;
	public bool isFloating = false;
	bool prevIsFalling = false;
	
	/// <summary>
	/// A glide needs both timers to have fired. glideReadyTimer starts on the final jump and sets
	/// isGlideReady after glideReadyDelay. glideHoldTimer is then started by the next Glide call
	/// and sets isGlideHeld after glideHoldTime. Only a Glide call after both have fired enters
	/// GLIDING.
	/// </summary>
	public float glideHoldTime = 0.05f;
	public float glideReadyDelay = 1f;
	bool isGlideHeld;
	bool hasAttemptedGlide;
	bool isGlideReady;
	ParameterizedTimer glideReadyTimer;
	ParameterizedTimer glideHoldTimer;
	/// <summary>
	/// Timers in timerList advance only in FixedUpdate and only while this is true.
	/// </summary>
	bool timersEnabled = true;
	
	public float bounceMinSpeed = 0.5f;
	public float bounceSpeedFactor = 1;
	public float bounceRecoverTime = 1;
    /// <summary>
    /// Bounce angle limits in degrees between the hit normal and the -x direction. Up-facing
    /// normals use maxUpBounceAngle; all others use maxDownBounceAngle.
    /// </summary>
    public float maxUpBounceAngle = 10f;
    public float maxDownBounceAngle = 60f;
	/// <summary>
	/// While true, movement is disabled and the override, bump and rotation-correction logic is
	/// skipped so a path tween can drive the transform.
	/// </summary>
	bool isOnPathTween;

    public PlayerSoundsController playerSounds;

	GameObject cokecap;
	ParameterizedTimer whipTimer;
	bool isFalling = false;
    public float speedCorrectSpeed = 0.1f;

    public float zSnapSpeed = 0.25f;
    /// <summary>
    /// Lane z positions. ApplyZSnapping indexes this array each movement step, so it must hold at
    /// least one value.
    /// </summary>
    public float[] zSnapPositions;
    /// <summary>
    /// Set by a bounce and cleared by OnCompleteCorrectSpeed. While set, ApplySpeedCorrection
    /// leaves velocity.x to the bounce tween.
    /// </summary>
    bool isBouncing = false;
    AnimationOverride animationOverride;
    Quaternion initialRotation;
    Quaternion initialCrabRotation;
    int prevJumpAmount;
    /// <summary>
    /// Every timer in this list is ticked by UpdateTimers. CreateTimer adds to it, and the glide
    /// repeat animation timer removes itself when it fires.
    /// </summary>
    List<ParameterizedTimer> timerList;
    ParameterizedTimer glideRepeatAnimTimer;

    /// <summary>
    /// Mirrors the jump branches of UpdateInput without changing anything. True for a held jump
    /// while JUMPING (charging), for a fresh press from IDLE or from a speed float that has not yet
    /// started, or for a fresh press in the air with jumps left.
    /// </summary>
    public bool CanPlayerJump()
    {
        if (!jumpButtonReleased && state == PlayerState.JUMPING)
        {
            return true;
        }
        if (state == PlayerState.IDLE || (state == PlayerState.SPEED_FLOATING && !hasSpeedFloated))
        {
            if (jumpButtonReleased)
            {
                return true;
            }
        }
        if (state == PlayerState.JUMPING || state == PlayerState.AIR_DIVING)
        {
            if (jumpButtonReleased && jumpAmount < jumpAmountMax)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test Dive uses: not air diving, not grounded, and at or below y = 1.
    /// </summary>
    public bool CanPlayerDive()
    {
        if (state != PlayerState.AIR_DIVING && !IsGrounded)
        {
            if (transform.position.y <= 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test SpeedFloat uses: no speed float in progress, DIVING or IDLE, and at or below
    /// speedFloatMinHeight.
    /// </summary>
    public bool CanPlayerSpeedFloat()
    {
        if (hasSpeedFloated)
        {
            return false;
        }
        if (state == PlayerState.DIVING || state == PlayerState.IDLE)
        {
            if (transform.position.y <= speedFloatMinHeight)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test AirDive uses: no blocking air dive, not already diving, above y = 0 and not
    /// grounded.
    /// </summary>
    public bool CanPlayerAirDive()
    {
        if (hasAirDived)
        {
            return false;
        }
        if (state != PlayerState.DIVING && state != PlayerState.AIR_DIVING)
        {
            if (transform.position.y > 0 && !IsGrounded)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirrors only the input conditions for gliding. It ignores the glide timers, so true does not
    /// mean the next Glide call enters GLIDING.
    /// </summary>
    public bool CanPlayerGlide()
    {
        if (!jumpButtonReleased && state == PlayerState.GLIDING)
        {
            return true;
        }
        if (state == PlayerState.JUMPING || state == PlayerState.GLIDING)
        {
            if (jumpButtonReleased && jumpAmount == jumpAmountMax && glideAmount < glideAmountMax)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stores the target position and axis mask only. isMovementOverride must be set separately for
    /// ApplyMovementOverride to use them.
    /// </summary>
    public void OnUpdateMovementOverride( Vector3 values, bool affectX, bool affectY, bool affectZ)
    {
        if( movementAxisToOverride.Length != 3 )
        {
            movementAxisToOverride = new bool[3];
        }

        movementAxisToOverride[0] = affectX;
        movementAxisToOverride[1] = affectY;
        movementAxisToOverride[2] = affectZ;

        movementOverride = values;
    }

    /// <summary>
    /// Sets only rotationOverride. isRotationOverride must also be true for ApplyRotationOverride
    /// to apply it to the crab.
    /// </summary>
    public void OnUpdateMovementOverride(Quaternion values )
    {
        rotationOverride = values;
    }

    /// <summary>
    /// Stopping movement also pauses timer ticking, so glide and whip timers freeze along with the
    /// physics.
    /// </summary>
    void OnChangeMovementEnabled( bool enabled )
    {
        movementEnabled = enabled;
        OnChangeTimersEnabled(enabled);
    }

    /// <summary>
    /// Disabling input forces IDLE at once. prevState keeps the old state, so the next animation
    /// pass treats it as a transition.
    /// </summary>
    void OnChangeInputEnabled( bool enabled )
    {
        inputEnabled = enabled;
        if( !inputEnabled )
        {
            state = PlayerState.IDLE;
        }
    }

	void OnChangeTimersEnabled( bool enabled )
	{
		timersEnabled = enabled;
	}

	/// <summary>
	/// Stops every listed timer but leaves them in timerList.
	/// </summary>
	void OnChangeTimersStopped()
	{
        for( int index = 0; index < timerList.Count; index++ )
        {
            timerList[index].StopTimer();
        }
	}

	void OnChangeAutoMoveEnabled( bool enabled )
	{
		autoMoveEnabled = enabled;
	}

	void OnSpawnSideScroller()
	{
		SpawnSideScroller();
	}
	
    /// <summary>
    /// If the trail manager has no trail yet, it takes the first TrailRenderer in this object's
    /// children. It then disables the trail and re-enables it through a coroutine, so a respawn
    /// does not draw a trail from the old position.
    /// </summary>
    void ResetTrailRenderer()
    {
        Debug.Log("resetting trail renderer");

        PlayerTrailManager manager = PlayerTrailManager.GetTrailManager();

        if (manager.Trail == null)
        {
            TrailRenderer trail = gameObject.GetComponentInChildren<TrailRenderer>();
            manager.Trail = trail;
        }

        manager.Disable();
        StartCoroutine(manager.EnableCoroutine());
    }


    // don't do spawn on start because
    // fusebox script needs to setup stuff first
	void OnChangeSpawnPosition( Vector3 spawnPos )
	{
		// Only records the position. The player is moved there when SpawnSideScroller runs.
		Debug.Log ("OnChangeSpawnPosition changed spawn to: " + spawnPos.ToString ());
        spawnPosition = spawnPos;
	}

    /// <summary>
    /// InitDictionary runs before any use of the override. When enabled, the override animation is
    /// played before state is set to EnterStateToSet. While Enabled stays true, ApplyAnimations
    /// returns early and leaves the crab to the override.
    /// </summary>
    void OnAnimationOverride(AnimationOverride animOver)
    {

        Debug.LogWarning("animation overriding " + animOver.Enabled);
        animationOverride = animOver;
        animationOverride.InitDictionary();

        if (animOver.Enabled)
        {
            ApplyAnimationOverrides();
            state = animationOverride.EnterStateToSet;
        }
        else
        {
            state = animationOverride.ExitStateToSet;
        }
    }

    /// <summary>
    /// Freezes physics and timers and hides the whip. isOnPathTween also makes the override,
    /// rotation-correction and bump code stand aside.
    /// </summary>
    void OnStartPath()
    {
		isOnPathTween = true;
		OnChangeMovementEnabled(false);
        OnChangeWhipActive(false);
    }

    /// <summary>
    /// UpdateMovement is off during a path, so the ball's bobbing and position are advanced here
    /// instead.
    /// </summary>
    void OnUpdatePath()
    {
        ApplyBallBobbing();
        ApplyBallOffset();
    }

	/// <summary>
	/// Keeps velocity.z, takes x and y from the path's end velocity, then eases x back to speed
	/// over one second through OnCorrectSpeed. This tween has no completion callback, so it does
	/// not clear isBouncing.
	/// </summary>
	void OnCompletePath(Vector3 endVelocity)
	{
        Debug.Log("OnCompletePath in SideScroll called.");
        isOnPathTween = false;
		OnChangeMovementEnabled(true);
		Vector3 preservedVelocity = velocity;
		
		preservedVelocity.y = endVelocity.y;
		preservedVelocity.x = endVelocity.x;
		
		velocity = preservedVelocity;

        // iTween calls OnCorrectSpeed on this object with each eased value, overwriting velocity.x
        // every update until the tween ends.
        iTween.ValueTo(gameObject, iTween.Hash("from", velocity.x, "to", speed,
            "time", 1.0f, "easetype", iTween.EaseType.easeOutSine, "onupdate", "OnCorrectSpeed", "onupdatetarget", gameObject));
        transform.rotation = initialRotation;
	}

    void OnCorrectRotation( Vector3 rot )
    {
        transform.rotation = Quaternion.Euler(rot);
    }

    void OnCorrectSpeed(float newX)
    {
        velocity.x = newX;
    }

    /// <summary>
    /// Named as the completion callback only by the bounce tween in OnBump.
    /// </summary>
    void OnCompleteCorrectSpeed()
    {
        isBouncing = false;
    }

	/// <summary>
	/// Stopping the timer inside its handler makes it fire once per StartTimer.
	/// </summary>
	void OnGlideReadyEH(ParameterizedTimer timer, object obj)
	{
		isGlideReady = true;
		timer.StopTimer();
	}

	void OnGlideHoldEH(ParameterizedTimer timer, object obj)
	{
		isGlideHeld = true;
		timer.StopTimer();
	}
	
	//resets the controller to a spawn point
	void SpawnSideScroller()
	{
		ResetTrailRenderer();
        transform.position = spawnPosition;
		state = PlayerState.IDLE;
		hasAirDived = false;
		hasSpeedFloated = false;

        if( crab )
        {
            if (BoatVars.IsPlayerOnBoat)
            {
                crab.animation.Play("boatIdle_repeat");
            }
            else
            {
                crab.animation.Play("landWalk");
            }
        }

		if( whip )
		{
			OnChangeWhipActive(false);	
		}
        Debug.Log("Player Spawned.");
    }

    void Awake()
    {
        // Sends OnSpawn to the components on this object.
        SendMessage("OnSpawn");
    }

    /// <summary>
    /// Children are looked up by path under this object's name with GameObject.Find. An inactive
    /// ball is treated as absent (ball = null), and later ball code checks for null.
    /// </summary>
    void Start()
    {
        controller = GetComponent<CharacterController>();
        if (controller == null)
        {
            Debug.LogError("No CharacterController found.");
        }
        ball = GameObject.Find(base.name + "/Ball/BallAnim");
        if (ball == null || !ball.active)
        {
            ball = null;
            Debug.LogError("No active soccer ball found in " + base.name + "!");
        }
        whip = GameObject.Find(base.name + "/Whip/WhipAnim");
        if (whip == null)
        {
            Debug.LogError("No whip found in " + base.name + "!");
        }

        crab = GameObject.Find(base.name + "/Crab");
        if (crab == null)
        {
            Debug.LogError("No crab found in " + base.name + "!");
        }

        playerInput = GetComponent<SideScrollPlayerInput>();
        if (!playerInput)
        {
            Debug.LogError("Player requires SideScrollPlayerInput");
        }
		
	
		// Built with the default constructor and added directly without being started.
		// OnChangeWhipActiveDelay configures and starts it later.
		whipTimer = new ParameterizedTimer();
        timerList = new List<ParameterizedTimer>();
        timerList.Add(whipTimer);

		// CreateTimer starts each timer, so both are stopped at once; Jump and Glide start them
		// when needed.
		glideReadyTimer = CreateTimer("GlideReadyTimer", glideReadyDelay, null, OnGlideReadyEH);
		glideReadyTimer.StopTimer();
		glideHoldTimer = CreateTimer("GlideHoldTimer", glideHoldTime, null, OnGlideHoldEH);
		glideHoldTimer.StopTimer();

        ApplyAutoMove();
		
		forceList = new List<ForceVolumeData>();
		forceCapReachedDict = new Dictionary<int, bool>();

        // rotation stuff
        initialRotation = this.transform.rotation;
        // The crab must have been found by this point; many apply methods also use it without a
        // null check.
        initialCrabRotation = crab.transform.rotation;
    }
	
	/// <summary>
	/// Entering the water trigger divides vertical speed once (for example -6 / 3 = -2), cancels
	/// any ball leave or return, and blocks an air dive.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if( water )
		{
			if( other.gameObject == water )
			{
				velocity.y /= splashFriction;
				
				isBallReturning = false;
				isBallLeaving = false;
				hasAirDived = true;
			}
		}
        BallTriggerController ballTrigger = other.gameObject.GetComponent<BallTriggerController>();
        if (ballTrigger != null)
        {
            // Passes the trigger type name, plus the trigger's x scale and leave height, which
            // later set the ball's leave and return rates.
            OnBallTriggerEnter(ballTrigger.ballTriggerType.ToString(), new Vector2(other.gameObject.transform.localScale.x, ballTrigger.ballLeaveHeight));
        }
	}
	
	/// <summary>
	/// A VELOCITY force is added to velocity once here and again every step by ApplyForces. For a
	/// CapPosition force, Dictionary.Add throws if its Id is already present, so each capped Id may
	/// be active only once.
	/// </summary>
	private void AddForce(ForceVolumeData fvd)
	{
        if (fvd.ForceType == ForceType.VELOCITY)
        {
            velocity += fvd.ForceVector;
        }
		if( fvd.CapPosition )
		{
			forceCapReachedDict.Add(fvd.Id, false);
			CheckForceCapPosition(fvd);
		}
		forceList.Add(fvd);
	}
	
	ForceVolumeData FindForce(int id)
	{
		foreach( ForceVolumeData fvd in forceList)
		{
			if( id == fvd.Id )
			{
				return fvd;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Takes back one copy of the force vector unless its cap was reached (CheckForceCapPosition
	/// already subtracted it), then drops its cap entry and list entry. An unknown id does nothing.
	/// </summary>
	private void RemoveForce(int id)
	{
		ForceVolumeData fvd = FindForce(id);
		if( fvd != null )
		{
			if( fvd.ForceType == ForceType.VELOCITY )
			{
				if( !fvd.CapPosition || !forceCapReachedDict[fvd.Id] )
				{
					velocity -= fvd.ForceVector;
				}
			}
			if( fvd.CapPosition )
			{
				forceCapReachedDict.Remove(fvd.Id);
			}
			forceList.Remove(fvd);
		}
	}
	
	private void ApplyAutoMove()
	{
		if( autoMoveEnabled )
		{
			velocity += autoMoveDirection * speed;
		}
	}

	/// <summary>
	/// A three-stage gate: without glide-ready it clears the hold flag and returns; without hold it
	/// starts the hold timer and returns. Only after both are set does it enter GLIDING once,
	/// counting a glide and resetting liftFactor.
	/// </summary>
	void Glide()
	{
		if( !isGlideReady )
		{
			isGlideHeld = false;
			return;
		}
		if( !isGlideHeld )
		{
			if( !glideHoldTimer.Enabled )
			{
				glideHoldTimer.StartTimer();
			}
			return;
		}
		if( !hasGlided && state != PlayerState.GLIDING )
		{
			glideAmount++;
			state = PlayerState.GLIDING;
			hasGlided = true;
			glideTimeStart = Time.time;
			liftFactor = 1;
			playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.GLIDE_START);
		}
	}

	/// <summary>
	/// Returns the first timer with that name, or null if none matches.
	/// </summary>
	ParameterizedTimer FindTimerByName(string name)
	{
		foreach( ParameterizedTimer timer in timerList )
		{
			if( timer.Name == name )
			{
				return timer;
			}
		}
		return null;
	}

	/// <summary>
	/// A glide ends when jump is released after glideMinTimeLength or when glideMaxTimeLength
	/// passes. It then drops velocity.y once by glideDropSpeed and marks isFalling, which lets
	/// ApplyGravity act again. Until then the lift formula sets velocity.y directly each step.
	/// </summary>
	void ApplyGlide()
	{
		if( state == PlayerState.GLIDING )
		{
			if( (jumpButtonReleased && glideTimeStart + glideMinTimeLength < Time.time)
				|| glideTimeStart + glideMaxTimeLength < Time.time )
			{
				if( !isFalling )
				{
					glideAmount++;
					isFalling = true;
					velocity.y -= glideDropSpeed;
					playerSounds.StopSound(PlayerSound.PlayerSoundKeys.GLIDE_REPEAT);
					playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.GLIDE_END);
				}
			}
			else if( glideAmount <= glideAmountMax )
			{
				liftFactor -= glideFalloffSpeed;
				velocity.y = -glideSpeed + glideLiftSpeed * Mathf.Clamp01(liftFactor);
				playerSounds.PlaySoundContinuous(PlayerSound.PlayerSoundKeys.GLIDE_REPEAT);
			}
			// Landing or reaching y = 0 clears the glide flags and returns to IDLE; this check
			// runs even in the step the glide started to fall.
			if( IsGrounded || transform.position.y <= 0 )
			{
				state = PlayerState.IDLE;
				hasGlided = false;
				isFalling = false;
				playerSounds.StopSound(PlayerSound.PlayerSoundKeys.GLIDE_REPEAT);
				playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.GLIDE_END);
			}
		}
	}

	/// <summary>
	/// A jump is only ended once jump is no longer held. Reaching y = 0 or below returns to IDLE.
	/// Landing while descending also zeroes both vertical velocities, so the next step does not
	/// carry a downward push.
	/// </summary>
	void ApplyJump()
	{
		if( state == PlayerState.JUMPING && !playerInput.GetInput("jump") )
		{
			if( transform.position.y <= 0 )
			{
				hasAirDived = true;
				state = PlayerState.IDLE;
			}
			else if( IsGrounded && velocity.y < 0 )
			{
				state = PlayerState.IDLE;
				hasAirDived = true;
				velocity.y = 0;
				smoothedVelocity.y = 0;
			}
		}
	}

	/// <summary>
	/// Adds diveSpeed downward only while velocity.y is above -diveSpeedMax. Rising above y = 1
	/// ends the dive.
	/// </summary>
	void ApplyDive()
	{
		if( state == PlayerState.DIVING )
		{
			if( velocity.y > -diveSpeedMax )
			{
				velocity.y -= diveSpeed;
			}
			if( transform.position.y > 1 )
			{
				state = PlayerState.IDLE;
			}
		}
	}

	/// <summary>
	/// Keeps accelerating downward. On reaching y &lt; 0 or ground, it becomes DIVING if dive is
	/// still held in the water, otherwise IDLE. Only a ground landing zeroes vertical velocity.
	/// </summary>
	void ApplyAirDive()
	{
		if( state != PlayerState.AIR_DIVING )
		{
			return;
		}
		velocity.y -= airDiveAcceleration;
		if( transform.position.y < 0 || IsGrounded )
		{
			hasAirDived = true;
			if( diveButtonReleased || IsGrounded )
			{
				state = PlayerState.IDLE;
			}
			else
			{
				state = PlayerState.DIVING;
			}
			if( IsGrounded )
			{
				velocity.y = 0;
				smoothedVelocity.y = 0;
			}
		}
	}

	/// <summary>
	/// Pushes upward every step while at or below y = 0. Once above 0 it restarts ball bobbing,
	/// returns to IDLE and clears hasSpeedFloated so another speed float can happen.
	/// </summary>
	void ApplySpeedFloat()
	{
		if( state != PlayerState.SPEED_FLOATING )
		{
			return;
		}
		if( transform.position.y <= 0 )
		{
			velocity.y += speedFloatAcceleration;
		}
		else
		{
			ballBobbingStartTime = Time.time;
			hasSpeedFloated = false;
			state = PlayerState.IDLE;
		}
	}

	/// <summary>
	/// When isCollisionStopped is set, upward motion becomes a tiny downward -0.01 and other
	/// vertical motion becomes 0. The state returns to IDLE and the flag is cleared.
	/// </summary>
	void ApplyCollisionStop()
	{
		if( isCollisionStopped )
		{
			if( smoothedVelocity.y > 0 )
			{
				smoothedVelocity.y = -0.01f;
				velocity.y = -0.01f;
			}
			else
			{
				smoothedVelocity.y = 0;
				velocity.y = 0;
			}
			state = PlayerState.IDLE;
			isCollisionStopped = false;
		}
	}

	/// <summary>
	/// Mirrors CanPlayerAirDive. Starting an air dive also sets hasAirDived, so only one air dive
	/// happens until the flag is cleared.
	/// </summary>
	void AirDive()
	{
		if( hasAirDived )
		{
			return;
		}
		if( state != PlayerState.DIVING && state != PlayerState.AIR_DIVING )
		{
			if( transform.position.y > 0 && !IsGrounded )
			{
				velocity.y -= airDiveSpeedStart;
				state = PlayerState.AIR_DIVING;
				hasAirDived = true;
				playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.AIR_DIVE);
			}
		}
	}

	/// <summary>
	/// Starting a speed float clears hasAirDived, so an air dive is possible again after surfacing.
	/// </summary>
	void SpeedFloat()
	{
		if( hasSpeedFloated )
		{
			return;
		}
		if( state == PlayerState.DIVING || state == PlayerState.IDLE )
		{
			if( transform.position.y <= speedFloatMinHeight )
			{
				state = PlayerState.SPEED_FLOATING;
				velocity.y += speedFloatSpeedStart;
				hasSpeedFloated = true;
				hasAirDived = false;
				playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.SPEED_FLOAT);
			}
		}
	}

	/// <summary>
	/// Entering DIVING clears hasSpeedFloated, allowing a speed float from the dive once deep
	/// enough.
	/// </summary>
	void Dive()
	{
		if( state != PlayerState.AIR_DIVING && !IsGrounded )
		{
			if( transform.position.y <= 1 )
			{
				state = PlayerState.DIVING;
				hasSpeedFloated = false;
				playerSounds.PlaySoundContinuous(PlayerSound.PlayerSoundKeys.DIVE);
			}
		}
	}

	/// <summary>
	/// START sets a fresh vertical speed. INCREASE only raises jumpSpeed and velocity.y toward the
	/// cap for the current jump number. DIVING and an active speed float refuse both.
	/// </summary>
	void Jump(JumpMode mode)
	{
		if( state == PlayerState.DIVING || (state == PlayerState.SPEED_FLOATING && hasSpeedFloated) )
		{
			return;
		}
		if( state == PlayerState.JUMPING && mode == JumpMode.INCREASE )
		{
			if( jumpAmount == 1 )
			{
				if( jumpSpeed < jumpSpeedMax1 )
				{
					jumpSpeed += jumpIncreaseSpeedStart;
					velocity.y += jumpIncreaseSpeedStart;
				}
				else
				{
					jumpSpeed = jumpSpeedMax1;
				}
			}
			else if( jumpSpeed < jumpSpeedMax2 )
			{
				jumpSpeed += jumpIncreaseSpeedStart;
				velocity.y += jumpIncreaseSpeedStart;
			}
			else
			{
				jumpSpeed = jumpSpeedMax2;
			}
		}
		else
		{
			state = PlayerState.JUMPING;
			jumpSpeed = jumpSpeedStart;
			velocity.y = jumpSpeed;
			hasGlided = false;
			// UpdateInput sets jumpAmount before calling START, so only the final jump arms the
			// glide-ready timer and clears isGlideReady.
			if( jumpAmount == jumpAmountMax )
			{
				isGlideReady = false;
				glideReadyTimer.StartTimer();
			}
			// Only the first jump of a sequence re-allows an air dive and, near the water line,
			// restarts ball bobbing.
			if( jumpAmount == 1 )
			{
				hasAirDived = false;
				if( transform.position.y <= 1 )
				{
					ballBobbingStartTime = Time.time;
				}
				playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.JUMP);
			}
			else
			{
				playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.JUMP_2X);
			}
		}
	}
	
	/// <summary>
	/// Predicts next position as position + velocity, since velocity is per step. On an affected
	/// axis, crossing CapPositionMax or CapPositionMin subtracts that axis's force component once
	/// and marks the cap reached. For example, x = 9, velocity.x = 2 and max 10 gives 11 &gt; 10,
	/// so force.x is taken back.
	/// </summary>
	void CheckForceCapPosition(ForceVolumeData fvd)
	{
		if( fvd.AxesToAffect[0] )
		{
			if( transform.position.x + velocity.x > fvd.CapPositionMax.x 
				|| transform.position.x + velocity.x < fvd.CapPositionMin.x )
			{
				velocity.x -= fvd.ForceVector.x;
				forceCapReachedDict[fvd.Id] = true;
			}
		}
		if( fvd.AxesToAffect[1] )
		{
			if( transform.position.y + velocity.y > fvd.CapPositionMax.y 
				|| transform.position.y + velocity.y < fvd.CapPositionMin.y )
			{
				velocity.y -= fvd.ForceVector.y;
				forceCapReachedDict[fvd.Id] = true;
			}
		}		
		if( fvd.AxesToAffect[2] )
		{ 
			if( transform.position.z + velocity.z > fvd.CapPositionMax.z 
				|| transform.position.z + velocity.z < fvd.CapPositionMin.z )
			{
				velocity.z -= fvd.ForceVector.z;
				forceCapReachedDict[fvd.Id] = true;
			}
		}
	}
	
	/// <summary>
	/// Re-adds every VELOCITY force whose cap has not been reached, so an active force builds up in
	/// velocity each step. Forces with an unreached cap are checked again right after being added,
	/// which can subtract the component back in the same step.
	/// </summary>
	private void ApplyForces()
	{
		string forceStr = "forces: { ";
		foreach(ForceVolumeData fvd in forceList)
		{
			if( fvd.ForceType == ForceType.VELOCITY )
			{
				if( !fvd.CapPosition || !forceCapReachedDict[fvd.Id] )
				{
					velocity += fvd.ForceVector;	
					forceStr += fvd.ForceVector.ToString() + ", ";
				}
			}
			if( fvd.CapPosition && !forceCapReachedDict[fvd.Id] )
			{
				CheckForceCapPosition(fvd);
				if( !forceCapReachedDict[fvd.Id] )
				{
					forceStr += fvd.ForceVector.ToString() + ", ";
				}
			}
			else
			{
				forceStr += fvd.ForceVector.ToString() + ", ";
			}
		}
	}

    /// <summary>
    /// The most recent controller hit; ApplyGroundRotation tilts toward its normal while grounded.
    /// </summary>
    UnityEngine.ControllerColliderHit lastColliderHit;
    public bool IsGrounded
    {
        get
        {
            return isGrounded;
        }
    }
    bool isGrounded = false;

    /// <summary>
    /// Called by the CharacterController during Move. Below y = 0, a hit point above the player
    /// reverses vertical speed at 70%, so 2 becomes -1.4, and sets IDLE.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (ball != null && hit.collider.gameObject.name.Equals(ball.name))
        {
            Debug.Log("Hit the ball");
        }
        if (transform.position.y < 0)
        {
            if (hit.point.y > transform.position.y)
            {
                velocity.y = -velocity.y * 0.7f;
                state = PlayerState.IDLE;
            }
        }
        // Every collider except one named "CollidableBoat" goes through the bump logic.
        if (hit.collider.gameObject.name != "CollidableBoat")
        {
            OnBumpHit(hit);
        }
        lastColliderHit = hit;
    }

    /// <summary>
    /// Casts down without a distance limit; the direction's length of 5 only sets the direction.
    /// Only the nearest hit counts. It must be a non-trigger within controller.radius, on a layer
    /// that collides with this object's layer.
    /// </summary>
    private void UpdateIsGrounded()
    {
        isGrounded = false;
        Vector3 castDirection = -UnityEngine.Vector3.up * 5;
        UnityEngine.RaycastHit rayHit;
        if (UnityEngine.Physics.Raycast(transform.position, castDirection,
            out rayHit))
        {
            if (!rayHit.collider.isTrigger && rayHit.distance <= controller.radius
                && !UnityEngine.Physics.GetIgnoreLayerCollision(gameObject.layer, rayHit.collider.gameObject.layer))
            {
                isGrounded = true;
            }
        }
    }

    /// <summary>
    /// Runs after UpdateMovement, so it replaces the position the physics produced this step.
    /// velocity itself is not changed.
    /// </summary>
    void ApplyMovementOverride()
    {
        if (isMovementOverride && !isOnPathTween)
        {
            Transform playerTransform = transform;
            if (!movementAxisToOverride[0])
            {
                movementOverride.x = playerTransform.position.x;
            }
            if (!movementAxisToOverride[1])
            {
                movementOverride.y = playerTransform.position.y;
            }
            if (!movementAxisToOverride[2])
            {
                movementOverride.z = playerTransform.position.z;
            }
            transform.position = movementOverride;
        }
    }

    void ApplyRotationOverride()
    {
        if (isRotationOverride && !isOnPathTween)
        {
            crab.transform.rotation = rotationOverride;
        }
    }

    /// <summary>
    /// Input and grounding are sampled per frame, while movement runs per fixed step.
    /// </summary>
    void Update()
    {
        if (inputEnabled)
        {
            UpdateInput();
        }
        UpdateIsGrounded();
    }

	void FixedUpdate()
	{
		if( movementEnabled )
		{
		    UpdateMovement();
		    ApplyMovementOverride();
		    ApplyRotationOverride();
		}
		if( timersEnabled )
		{
		    UpdateTimers();
		}
	}

    /// <summary>
    /// Skips null entries in the list.
    /// </summary>
    void UpdateTimers()
    {
		for( int i = 0; i < timerList.Count; i++ )
		{
            if (timerList[i] != null)
            {
                timerList[i].Update();
            }
		}
    }
	
	/// <summary>
	/// The jump branches are ordered so that a press starting a jump from IDLE clears
	/// jumpButtonReleased before the mid-air branch, so one press cannot also count as a double
	/// jump.
	/// </summary>
	void UpdateInput()
	{
        if (playerInput.GetInput("dive"))
        {
            AirDive();
            Dive();
            diveButtonReleased = false;
        }
        else
        {
            diveButtonReleased = true;
            // While dive is not held, a dive (the one state not listed here) is set back to IDLE.
            if (this.state != PlayerState.IDLE && this.state != PlayerState.GLIDING && this.state != PlayerState.JUMPING &&
                this.state != PlayerState.AIR_DIVING && this.state != PlayerState.SPEED_FLOATING)
            {
                this.state = PlayerState.IDLE;
            }
        }

        if (playerInput.GetInput("jump"))
        {
            SpeedFloat();
			// A fresh press from IDLE or from a speed float that has not yet started begins the
			// first jump.
			if (state == PlayerState.IDLE || (state == PlayerState.SPEED_FLOATING && !hasSpeedFloated))
			{
				if (jumpButtonReleased) // this boolean is set to false when the jump button was first pressed
				{
					jumpButtonReleased = false;
					jumpAmount = 1;
					Jump(JumpMode.START);
				}
			}
            // While the same press stays held, the jump keeps charging. A full second-jump charge
            // can start the glide gate without a new press.
            if (!jumpButtonReleased && state == PlayerState.JUMPING)
            {
                Jump(JumpMode.INCREASE);
                if (jumpAmount == jumpAmountMax && jumpSpeed >= jumpSpeedMax2 &&
                    isGlideJumpHold && glideAmount < glideAmountMax)
                {
                    Glide();
                }
            }

            // A fresh press while jumping or air diving starts another jump if any remain, and
            // resets glideAmount for the new sequence.
            if (state == PlayerState.JUMPING ||
               state == PlayerState.AIR_DIVING)
            {
                if (jumpButtonReleased && jumpAmount < jumpAmountMax)
                {
                    jumpButtonReleased = false;
                    jumpAmount++;
                    glideAmount = 0;
                    Jump(JumpMode.START);
                }
            }

            // A fresh press after the last jump tries to glide, subject to the glide timers.
            if (state == PlayerState.JUMPING || state == PlayerState.GLIDING)
            {
                if (jumpButtonReleased &&
                    jumpAmount == jumpAmountMax && glideAmount < glideAmountMax)
                {
                    Glide();
                }
            }


            // Marks the press as consumed for this step, whichever branch ran.
            jumpButtonReleased = false;
        }
        else if (!jumpButtonReleased) // the jump button was just released
        {
            jumpButtonReleased = true;
        }
    }


    public bool OnBumpHit(ControllerColliderHit hit)
    {
        return OnBump(hit.moveDirection, hit.normal);
    }

    /// <summary>
    /// Only hits while moving in +x can bounce. angle is measured between the normal and -x: a wall
    /// facing back with normal (-1,0,0) gives 0°, and a flat floor gives 90°, which exceeds both
    /// limits.
    /// </summary>
    public bool OnBump(Vector3 moveDirection, Vector3 normal)
    {
		if( isOnPathTween )
		{
			return false;
		}
        if (moveDirection.x > 0)
        {
			
            Vector3 normalDir = normal.normalized;
			float angle = Mathf.Acos(-normalDir.x) * Mathf.Rad2Deg;
			
			float maxAngle = 0;
			if( normalDir.y > 0 )
			{
				maxAngle = maxUpBounceAngle;
			}
			else
			{
				maxAngle = maxDownBounceAngle;
			}
			
			// only bounce if it hits the ground horizontally
			if( angle < maxAngle )
			{
                isBouncing = true;

				// Scales and then reflects. For velocity (15,0,0), a normal of (-1,0,0) and factor
				// 1, the result is (-15,0,0), then -15.5 after bounceMinSpeed.
				velocity *= bounceSpeedFactor;
				velocity = Vector3.Reflect(velocity, normal);


				velocity.x += -bounceMinSpeed;

				// don't change Z directions
				velocity.z = 0;

                // The coroutine's first part runs at once, stopping any running bounce tween
                // before the new one is created from the reflected x.
                StartCoroutine(StopTween("bouncePlayerTween"));
                iTween.ValueTo(gameObject, iTween.Hash("name", "bouncePlayerTween", "from", velocity.x, "to", speed,
                "time", bounceRecoverTime, "easetype", iTween.EaseType.easeOutSine, "onupdate", "OnCorrectSpeed",
                "onupdatetarget", gameObject, "oncomplete", "OnCompleteCorrectSpeed", "oncompletetarget", gameObject));

				
				// Puts the player back at the previous step's position so the collider is not left
				// inside the obstacle.
				transform.position = prevPosition;
			    crab.animation.Play("bump");
                if (BoatVars.IsPlayerOnBoat)
                {
                    crab.animation.PlayQueued("boatIdle_repeat");
                    playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.BOAT_BUMP);
                }
                else
                {
                    crab.animation.PlayQueued("landWalk");
                    playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.BUMP);
                }
				
				return true;
				
			}
        }
		return false;
    }

    /// <summary>
    /// Stops the tween named "bouncePlayerTween" whatever name is passed, then waits briefly.
    /// </summary>
    IEnumerator StopTween( string name )
    {
        iTween.StopByName("bouncePlayerTween");
        yield return new WaitForSeconds(0.05f);
    }

    /// <summary>
    /// "LEAVE" starts lowering the ball, and "RETURN" switches to raising it. Other types only
    /// update ballDistance.
    /// </summary>
    public void OnBallTriggerEnter(string type, Vector2 distances)
	{
		if( type == "LEAVE" )
		{
			isBallLeaving = true;
		}
		else if( type == "RETURN" )
		{
			isBallReturning = true;
			isBallLeaving = false;
		}
		ballDistance = distances;
	}
	
	bool hitBall;
	bool affectingBall;
    /// <summary>
    /// ballBobbingY = cos(freq * t) * A * k - A * k + center, with k fading from 1 to 0 over
    /// ballBobbingTime. At t = 0 it starts at center, and with A = 3 it dips at most 6 below. After
    /// the time runs out it stays at center.
    /// </summary>
    private void ApplyBallBobbing()
    {
        float ballCenterHeight = water.transform.position.y + ballRestHeight;
        float bobbingTime = ballBobbingStartTime + ballBobbingTime - Time.time;
        if (bobbingTime < 0f)
        {
            ballBobbingY = ballCenterHeight;
        }
        else
        {
            float bobbingTimeFactor = bobbingTime / ballBobbingTime;
            float currBobbingTime = Time.time - ballBobbingStartTime;
            ballBobbingY = Mathf.Cos(ballBobbingFreq * currBobbingTime) * 
                (ballBobbingMagnitude * bobbingTimeFactor) + 
                -ballBobbingMagnitude * bobbingTimeFactor + ballCenterHeight;
        }
    }

	/// <summary>
	/// At or below the rest height the ball follows the player's y. Above it, the ball is lowered
	/// while leaving, raised back while returning, or else follows the bobbing. The result is then
	/// smoothed half-way from last step's drawn height.
	/// </summary>
	void ApplyBallOffset()
	{
		if( ball == null )
		{
			return;
		}


        float ballCenterHeight = water.transform.position.y + ballRestHeight;
		if( transform.position.y <= ballCenterHeight )
		{
			bool hit = true;
			if( affectingBall != hit )
			{
				if( hit )
				{
					hitBall = true;
				}
				affectingBall = hit;
			}
			// Holding the player's height keeps ballY continuous when the player rises again.
			ballY = transform.position.y;
		}
		else
		{
			affectingBall = false;
			if( isBallLeaving )
			{
				// leaveTime is measured in steps. A trigger width of 30 at a smoothed x of 15
				// gives 2 steps, so a leave height of 4 lowers the ball by 2 per step until it
				// sits at -4. Zero or backward x speed uses a tiny time instead, so the ball jumps
				// straight to its limit, where it stops.
				float leaveTime = ballDistance.x / smoothedVelocity.x;
				if( leaveTime <= 0 )
				{
					leaveTime = 0.000001f;
				}
				float yLeaveSpeed = -ballDistance.y / leaveTime;
				if( ballY > -ballDistance.y )
				{
					ballY = Mathf.Max( ballY + yLeaveSpeed, -ballDistance.y );
				}
				else
				{
					ballY = -ballDistance.y;
				}
			}
			if( isBallReturning )
			{
				isBallLeaving = false;
				// Uses the same step count as leaving, raising by ballDistance.y per step until
				// the rest height. It then clears isBallReturning so bobbing takes over.
				float returnTime = ballDistance.x / smoothedVelocity.x;
				if( returnTime <= 0 )
				{
					returnTime = 0.000001f;
				}
				float yReturnSpeed = ballDistance.y / returnTime;
				
				if( ballY < ballCenterHeight )
				{
					ballY = Mathf.Min( ballY + yReturnSpeed, ballCenterHeight );
				}
				else
				{
					ballY = ballCenterHeight;
					isBallReturning = false;
				}
			}
            if (!isBallLeaving && !isBallReturning)
            {
                ballY = ballBobbingY;
            }
		}
		// Moves the ball's parent to the player's x and z with the smoothed height.
		Vector3 ballPos = transform.position;
		ballPos.y = Mathf.Lerp(prevBallY, ballY, 0.5f);
		ball.transform.parent.position = ballPos;
		prevBallY = ballPos.y;
	}

    /// <summary>
    /// Finds the nearest lane, keeping the first on ties. It then moves zSnapSpeed of the remaining
    /// gap per step: a gap of 4 at 0.25 moves 1, then 0.75, and so on. Any force acting on z
    /// disables this.
    /// </summary>
    void ApplyZSnapping()
    {
        int minPos = 0;
        float minDist = float.MaxValue;
        for (int i = 0; i < zSnapPositions.Length; i++)
        {
            float dist = Mathf.Abs(zSnapPositions[i] - transform.position.z);
            if( dist < minDist )
            {
                minPos = i;
                minDist = dist;
            }
        }

		// edit: upon request, don't do snapping correction if forces are influencing Z
		bool forcesAffectingZ = ForcesAffectingAxis(2);

        if (!forcesAffectingZ)
        {
            // What a z current left in the velocity goes, so the lane can win.
            velocity.z = 0;
            Vector3 zMoveSnap = Vector3.zero;
            zMoveSnap.z = (zSnapPositions[minPos] - transform.position.z) * zSnapSpeed;

            // A separate controller.Move, so it can raise collision callbacks of its own.
            controller.Move(zMoveSnap);
        }
    }

    /// <summary>
    /// Timer handler: the timer's parameter must be a bool, which is cast here.
    /// </summary>
    public void OnChangeWhipActiveEH(ParameterizedTimer whipTimer, object param)
    {
        bool enabled = (bool)param;
        OnChangeWhipActive(enabled);
        whipTimer.StopTimer();
    }

    /// <summary>
    /// Toggles every Renderer under the whip, hiding or showing it without deactivating it.
    /// </summary>
    void OnChangeWhipActive( bool enabled )
    {
        if (whip)
        {
            Renderer[] rends = whip.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in rends)
            {
                rend.enabled = enabled;
            }
        }
    }

    /// <summary>
    /// Reuses the one whipTimer, so a new call replaces any pending delayed toggle.
    /// </summary>
    void OnChangeWhipActiveDelay( bool enabled, float delay )
    {
		whipTimer.ElapsedEH = OnChangeWhipActiveEH;
		whipTimer.Interval = delay;
		whipTimer.Param = enabled;
		whipTimer.StartTimer();
    }

	/// <summary>
	/// Timer handler whose bool parameter chooses a 0.7 cross-fade or an instant play of the fall
	/// loop.
	/// </summary>
	void OnFallAnimEH( ParameterizedTimer fallTimer, object param )
	{
		bool isCrossfaded = (bool)param;
		if( isCrossfaded )
		{
			crab.animation.CrossFade("fall_repeat", 0.7f);
		}
		else
		{
			crab.animation.Play("fall_repeat");
		}
		fallTimer.StopTimer();
	}

    /// <summary>
    /// Fires once after glide_start has played, switching to the loop, then stops and leaves
    /// timerList.
    /// </summary>
    void OnGlideRepeatAnimEH( ParameterizedTimer timer, object param )
    {
        crab.animation.Play("glide_repeat");
        timer.StopTimer();

        this.timerList.Remove(timer);
    }

	/// <summary>
	/// The returned timer is already running and registered for ticking in FixedUpdate.
	/// </summary>
	ParameterizedTimer CreateTimer( string name, float delay, object param, ParameterizedTimer.ElapsedEHDelegate del )
	{
		ParameterizedTimer timer = new ParameterizedTimer(name, delay, param, del);
        timerList.Add(timer);
        timer.StartTimer();
		return timer;
	}
	
	/// <summary>
	/// Targets the last hit normal while grounded, otherwise world up, and slerps groundRotateSpeed
	/// of the way each step. ApplyRotationCorrection earlier in the same step pulls back toward
	/// initialRotation.
	/// </summary>
	void ApplyGroundRotation()
	{
        Vector3 targetUpAngle = Vector3.up;
        if (IsGrounded && lastColliderHit != null)
        {
            targetUpAngle = lastColliderHit.normal;
            targetUpAngle.Normalize();
        }

        Quaternion targetRotation = Quaternion.FromToRotation(transform.up, targetUpAngle) * transform.rotation;
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, groundRotateSpeed);
	}
	
	/// <summary>
	/// Applies only above y = 0 and off the ground, and not while gliding unless the glide is
	/// falling. With gravityMin 0, gravityMax 3 and height 2, y = 1 gives 1.5, divided by
	/// airFriction and scaled by fixedDeltaTime.
	/// </summary>
	void ApplyGravity()
	{
		if( transform.position.y > 0 )
		{
			float gravForce = Mathf.Lerp(gravityMin, gravityMax, Mathf.Min(1, transform.position.y / gravityMaxHeight) );
			if( !isGrounded )
			{
				if( state != PlayerState.GLIDING || (state == PlayerState.GLIDING && isFalling) )
				{
					velocity.y -= gravForce/airFriction * Time.fixedDeltaTime;
				}
			}
		}		
	}
	
	/// <summary>
	/// At y = -1.5 with height 3 the factor is 0.5, so buoyancy is 1 with the defaults, divided by
	/// waterFriction and scaled by fixedDeltaTime.
	/// </summary>
	void ApplyBuoyancy()
	{
		if( transform.position.y <= 0 )
		{
			float bouyancyForce = Mathf.Lerp(bouyancyMin, bouyancyMax, -transform.position.y / bouyancyMaxHeight);
			velocity.y += (bouyancyForce/waterFriction) * Time.fixedDeltaTime;
		}
	}
	
	/// <summary>
	/// Divides vertical speed every step; at 1.02 it loses about 2% per step.
	/// </summary>
	void ApplyDampening()
	{
		velocity.y /= dampenFriction;
	}
	
	/// <summary>
	/// Closes speedCorrectSpeed of the gap each step: velocity.x 5 toward 15 at 0.1 becomes 6.
	/// Forces on x or a running bounce turn it off.
	/// </summary>
	void ApplySpeedCorrection()
	{
		if( velocity.x != speed && !ForcesAffectingAxis(0) && !isBouncing )
		{
			velocity.x = Mathf.Lerp( velocity.x, speed, speedCorrectSpeed );
		}
	}

    void ApplyRotationCorrection()
    {
        
        if (transform.rotation != initialRotation && !isOnPathTween)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, initialRotation,
                rotationCorrectSpeed);
        }

        // for crab's body
        if (crab.transform.rotation != initialCrabRotation)
        {
            crab.transform.rotation = Quaternion.Slerp(crab.transform.rotation, initialCrabRotation,
                rotationCorrectSpeed);
        }
    }

	/// <summary>
	/// True if any active force lists this axis, whatever its type or cap state.
	/// </summary>
	bool ForcesAffectingAxis(int axis)
	{
		foreach( ForceVolumeData fvd in forceList )
		{
			if( fvd.AxesToAffect[axis] )
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Picks crab, ball and whip animations from the transition between prevState and state, after
    /// movement and before prevState is updated. Any exception in the switch is caught and logged,
    /// so the rest of that state's animation work is skipped for the step.
    /// </summary>
    void ApplyAnimations()
    {
        if (animationOverride != null && animationOverride.Enabled)
        {
            return;
        }
        if (whip && !whip.animation.isPlaying)
        {
            OnChangeWhipActive(false);
        }
        try
        {
            switch (state)
            {
                case PlayerState.IDLE:

                    // Landing from a jump or glide hides and stops the whip, plays the land clip
                    // and queues the idle loop for boat or land.
                    if (prevState == PlayerState.JUMPING ||
                        prevState == PlayerState.GLIDING)
                    {
                        OnChangeWhipActive(false);
                        whip.animation.Stop();
                        isFalling = false;
                        crab.animation.CrossFade("land", 0.15f);
                        if (BoatVars.IsPlayerOnBoat)
                        {
                            crab.animation.PlayQueued("boatIdle_repeat");
                        }
                        else
                        {
                            crab.animation.PlayQueued("landWalk");
                            if (ball != null && ball.animation != null)
                            {
                                ball.animation.CrossFade("landWalk");
                            }
                        }
                    }
                    else if (prevState == PlayerState.AIR_DIVING)
                    {
                        isFalling = false;
                        // An air dive that ended deep and not grounded switches to floating;
                        // otherwise the crab plays the air-dive landing.
                        if (transform.position.y < -1 && !isGrounded)
                        {
                            isFloating = true;
                            crab.animation.CrossFade("float");
                            crab.animation.PlayQueued("float_repeat");

                            if (ball != null && ball.animation != null)
                            {
                                ball.animation.CrossFade("float");
                                ball.animation.PlayQueued("float_repeat");
                            }
                        }
                        else
                        {
                            crab.animation.CrossFade("airdive_land", 0.1f);
                            if (BoatVars.IsPlayerOnBoat)
                            {
                                crab.animation.PlayQueued("boatIdle_repeat");
                            }
                            else
                            {
                                crab.animation.PlayQueued("landWalk");
                                if (ball != null && ball.animation != null)
                                {
                                    ball.animation.CrossFade("landWalk");
                                }
                            }
                            crab.animation.Rewind();
                        }
                    }
                    else if (prevState == PlayerState.DIVING)
                    {
                        if (transform.position.y < 0)
                        {
                            isFloating = true;
                            crab.animation.CrossFade("float");
                            crab.animation.PlayQueued("float_repeat");
                            crab.animation.Rewind();
                            if (ball != null && ball.animation != null)
                            {
                                ball.animation.CrossFade("float");
                                ball.animation.PlayQueued("float_repeat");
                                ball.animation.Rewind();
                            }
                        }
                        else
                        {
                            if (BoatVars.IsPlayerOnBoat)
                            {
                                crab.animation.CrossFadeQueued("boatIdle_repeat");
                            }
                            else
                            {
                                crab.animation.CrossFade("landWalk");
                                if (ball != null && ball.animation != null)
                                {
                                    ball.animation.CrossFade("landWalk");
                                }
                            }
                        }
                    }
                    else if (prevState == PlayerState.SPEED_FLOATING)
                    {
                        // Leaving a speed float above y = 1 counts as falling; otherwise the
                        // player keeps floating.
                        if (transform.position.y > 1)
                        {
                            isFalling = true;
                            isFloating = false;
                            crab.animation.Play("jump2x");
                            if (BoatVars.IsPlayerOnBoat)
                            {
                                crab.animation.CrossFadeQueued("boatIdle_repeat");
                            }
                            else
                            {
                                crab.animation.CrossFade("fall_repeat", 1f);

                                if (ball != null && ball.animation != null)
                                {
                                    ball.animation.CrossFade("landWalk");
                                }
                            }
                        }
                        else
                        {
                            isFalling = false;
                            isFloating = true;
                            crab.animation.CrossFade("float_repeat");
                            if (ball != null && ball.animation != null)
                            {
                                ball.animation.CrossFade("float_repeat");
                            }
                        }
                    }
                    //handles an edge case when the player lands on the ball
                    if (isFalling)
                    {
                        if ((transform.position.y < 0 && prevPosition.y > 0) || isGrounded)
                        {
                            isFalling = false;
                            if (BoatVars.IsPlayerOnBoat)
                            {
                                crab.animation.CrossFade("boatIdle_repeat");
                            }
                            else
                            {
                                crab.animation.CrossFade("landWalk");
                                if (ball != null && ball.animation != null)
                                {
                                    ball.animation.CrossFade("landWalk");
                                }
                            }
                        }
                    }
                    // A floating player crossing above y = 0 this step surfaces and then falls.
                    if (isFloating)
                    {
                        if (transform.position.y > 0 && prevPosition.y < 0)
                        {
                            isFloating = false;
                            isFalling = true;
                            if (BoatVars.IsPlayerOnBoat)
                            {
                                crab.animation.CrossFade("boatIdle_repeat");
                            }
                            else
                            {
                                crab.animation.CrossFade("surface", 0.1f);
                                crab.animation.CrossFadeQueued("fall_repeat", 0.8f);
                                if (ball != null && ball.animation != null)
                                {
                                    ball.animation.CrossFade("landWalk");
                                }
                            }
                        }
                    }
                    break;
                case PlayerState.GLIDING:
                    if (prevState != PlayerState.GLIDING)
                    {
                        crab.animation.CrossFade("glide_start", 0.1f);

                        if (ball != null && ball.animation != null)
                        {
                            ball.animation.CrossFade("bob_repeat");
                        }

                        // Schedules the switch to glide_repeat for when glide_start finishes,
                        // using that clip's length as the delay.
                        glideRepeatAnimTimer = CreateTimer("glideRepeatAnimTimer", crab.animation["glide_start"].length,
                            false, OnGlideRepeatAnimEH);
                        whipTimer.StopTimer();
                        OnChangeWhipActive(true);
                        whip.animation.Rewind();
                        whip.animation.CrossFade("glide_start", 0.25f);
                        whip.animation.PlayQueued("glide_repeat");
                        isFalling = false;
                    }
                    else
                    {

                        if (crab.animation.IsPlaying("glide_repeat") && !crab.animation.IsPlaying("glide_repeat_jiggle"))
                        {
                            // Used as the cross-fade time: 0 at the minimum glide time rising to 1
                            // at the maximum. With 0.8 and 3, 1.9 seconds in gives (1.9 - 0.8) /
                            // 2.2 = 0.5.
                            float factorToGlideEnd = Mathf.Clamp01((Time.time - (glideTimeStart + glideMinTimeLength)) / (glideMaxTimeLength - glideMinTimeLength));

                            crab.animation.CrossFade("glide_repeat_jiggle", factorToGlideEnd);
                            whip.animation.CrossFade("glide_repeat_jiggle", factorToGlideEnd);
                        }

                        // Runs only on the step isFalling turns true, because prevIsFalling is
                        // updated at the end of each step.
                        if (isFalling && !prevIsFalling)
                        {
                            //stop the repeat animation timer if it hasn't completed
                            if (glideRepeatAnimTimer.Enabled)
                            {
                                glideRepeatAnimTimer.StopTimer();
                                this.timerList.Remove(glideRepeatAnimTimer);
                            }
                            crab.animation.CrossFade("fall_repeat", 0.9f);
                            whip.animation.CrossFade("glide_end", 0.1f);
                            OnChangeWhipActiveDelay(false, 0.18f);
                        }
                    }
                    break;

			    case PlayerState.JUMPING:
				    if( prevState != PlayerState.JUMPING )
				    {
						isFalling = false;
				        crab.animation.CrossFade("jump");
					    if( ball != null && ball.animation != null )
					    {
							if( transform.position.y <= ballRestHeight + 1 )
							{
						        ball.animation.CrossFade("jump");
						        ball.animation.CrossFadeQueued("bob_repeat");
							}
					    }
				    }
				    else
				    {
					    // A change in jumpAmount since last step means a new jump started mid-air.
					    if( prevJumpAmount != jumpAmount )
					    {
							isFalling = false;
					        crab.animation.Rewind();
					        crab.animation.Play("jump2x");
					    }
					    if( !isFalling && velocity.y < 0 )
					    {
					        isFalling = true;
					        crab.animation.CrossFade("fall_repeat", 0.6f);
					    }
				    }
				    break;
			    case PlayerState.AIR_DIVING:
				    if( prevState != PlayerState.AIR_DIVING )
				    {
				        crab.animation.CrossFade("airdive");
				        crab.animation.Rewind();
                        OnChangeWhipActive(false);
						whip.animation.Stop();
				    }
				    break;
			    case PlayerState.DIVING:
				    
				    if( prevState != PlayerState.DIVING )
				    {
					    // Entering a dive already in the water switches straight to swimming;
					    // otherwise the dive clip plays first.
					    if((isFloating || prevState == PlayerState.AIR_DIVING) && transform.position.y < 0 )
					    {                
					        isFloating = false;
					        crab.animation.CrossFade("swim");
					        if( ball != null  && ball.animation != null)
					        {
					            ball.animation.CrossFade("swim");
					        }
					    }
					    else
					    {
                            if (BoatVars.IsPlayerOnBoat)
                            {
                                crab.animation.CrossFade("boatDive", 0.15f);
                            }
                            else
                            {
                                crab.animation.CrossFade("dive", 0.15f);
                            }
					        crab.animation.PlayQueued("swim");
					        if( ball != null  && ball.animation != null)
					        {
					            ball.animation.CrossFade("dive", 0.15f);
					            ball.animation.PlayQueued("swim");
					        }
					    }
				    }
				    break;			
			    case PlayerState.SPEED_FLOATING:
				    if( prevState != PlayerState.SPEED_FLOATING )
				    {
						isFalling = false;
				        isFloating = true;
				        crab.animation.CrossFade("speedfloat", 0.15f);
				        crab.animation.PlayQueued("speedfloat_repeat");
				        if( ball != null && ball.animation != null)
				        {
				            ball.animation.CrossFade("speedfloat", 0.15f);
				            ball.animation.PlayQueued("speedfloat_repeat");
				        }
				    }
				    else
				    {
					    // Crossing from at or below y = 0 to above it plays the end clip once, in
					    // that step.
					    if( prevPosition.y <= 0 )
					    {
						    if( transform.position.y > 0 )
						    {
						        crab.animation.CrossFade("speedfloat_end", 0.2f);
						        if( ball != null && ball.animation != null)
						        {
						            ball.animation.CrossFade("speedfloat_end", 0.2f);
						        }
						    }
					    }
					    if( transform.position.y > 0 && velocity.y < 0 )
					    {
					        isFalling = true;
					        crab.animation.CrossFade("fall_repeat", 1f);
					    }
				    }
				    break;
            }
        }
        catch
        {
            Debug.LogWarning("Error with animation");
        }
    }

    /// <summary>
    /// Plays the override clip once. After that it disables itself when the state changes (if
    /// ExitOnStateChange) or when the current state is not marked in StatesToOverride.
    /// </summary>
    void ApplyAnimationOverrides()
    {
        if (animationOverride != null && animationOverride.Enabled)
        {
            if (!animationOverride.HasPlayedAnimation)
            {
                animationOverride.PlayAnimation();
            }
            else
            {
                if (animationOverride.ExitOnStateChange && state != prevState)
                {
                    animationOverride.Enabled = false;
                }

                if (!animationOverride.StatesToOverride[state])
                {
                    animationOverride.Enabled = false;
                }
            }           
        }
    }

    /// <summary>
    /// Within 3 units of y = 0 and off the ground, the water loop (or the boat loop on a boat)
    /// plays. The land walk loop plays only when grounded above y = 0.
    /// </summary>
    void ApplyEnvironmentSounds()
    {
        SoundSource boatSource = playerSounds.GetSoundSource(PlayerSound.PlayerSoundKeys.BOAT_WATER);
        SoundSource soundSource = playerSounds.GetSoundSource(PlayerSound.PlayerSoundKeys.WATER);
        if (BoatVars.IsPlayerOnBoat)
        {
            // Only the chosen loop plays.
            if (soundSource != null && soundSource.isPlaying)
            {
                soundSource.Stop();
            }
            if (boatSource != null)
            {
                if (Mathf.Abs(transform.position.y) < 3 && !isGrounded)
                {
                    if (!boatSource.isPlaying)
                    {
                        boatSource.Play();
                    }
                }
                else
                {
                    if (boatSource.isPlaying)
                    {
                        boatSource.Stop();
                    }
                }
            }
        }
        else
        {
            if (boatSource != null && boatSource.isPlaying)
            {
                boatSource.Stop();
            }
            if (soundSource != null)
            {
                if (Mathf.Abs(transform.position.y) < 3 && !isGrounded)
                {
                    if (!soundSource.isPlaying)
                    {
                        soundSource.Play();
                    }
                }
                else
                {
                    if (soundSource.isPlaying)
                    {
                        soundSource.Stop();
                    }
                }
            }
        }

        SoundSource landWalkSource = playerSounds.GetSoundSource(PlayerSound.PlayerSoundKeys.LAND_WALK);
        if (landWalkSource != null)
        {
            if (transform.position.y > 0 && isGrounded)
            {
                if (!landWalkSource.isPlaying)
                {
                    landWalkSource.Play();
                }
            }
            else
            {
                if (landWalkSource.isPlaying)
                {
                    landWalkSource.Stop();
                }
            }
        }
    }

    /// <summary>
    /// An air dive ending above water plays a bounce. A jump or glide ending plays a boat, ball or
    /// land sound, depending on the boat flag and whether y crossed 0 this step.
    /// </summary>
    void ApplyBounceSound()
    {
        if (prevState == PlayerState.AIR_DIVING && state == PlayerState.IDLE)
        {
            if (transform.position.y > 0)
            {
                playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.BOUNCE);
            }
        }
        if (prevState == PlayerState.JUMPING || prevState == PlayerState.GLIDING)
        {
            if (state == PlayerState.IDLE && BoatVars.IsPlayerOnBoat)
            {
                playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.BOUNCE_BOAT);
            }
            else if (prevPosition.y > 0 && transform.position.y <= 0)
            {
                playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.BOUNCE_BALL);
            }
            // fall on ground
            else
            {
                if (state == PlayerState.IDLE && transform.position.y > 1)
                {
                    playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.LAND);
                }
            }
        }
    }

	/// <summary>
	/// State methods adjust velocity first, then gravity, buoyancy, dampening and forces. Forces
	/// added this step are therefore not dampened until the next step. The prev* values must be
	/// stored last so the next step can see this step's transitions.
	/// </summary>
	void UpdateMovement()
	{
		ApplySpeedCorrection();
        ApplyRotationCorrection();
        ApplyDive();
        ApplyJump();
        ApplyAirDive();
        ApplySpeedFloat();
        ApplyGlide();
		ApplyGravity();
        ApplyBuoyancy();
        ApplyDampening();
		ApplyForces();
		
        smoothedVelocity.z = Mathf.Lerp(smoothedVelocity.z, velocity.z, 0.5f);
        smoothedVelocity.y = Mathf.Lerp(smoothedVelocity.y, velocity.y, 0.5f);
        smoothedVelocity.x = Mathf.Lerp(smoothedVelocity.x, velocity.x, 0.5f);
		controller.Move(smoothedVelocity);
		
		
        ApplyZSnapping();
        ApplyGroundRotation();
        ApplyBallBobbing();
        ApplyBallOffset();

        ApplyEnvironmentSounds();
        ApplyBounceSound();
        ApplyAnimations();
        ApplyAnimationOverrides();

        prevState = state;
        prevPosition = transform.position;
        prevJumpAmount = jumpAmount;
        prevIsFalling = isFalling;
	}

	/// <summary>
	/// Stops and hides the whip.
	/// </summary>
	protected void OnCokeCapCollected()
	{
        if (whip)
        {
            whip.animation.Stop();
            OnChangeWhipActive(false);
        }
	}

    public void OnBoatOpen()
    {
        playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.BOAT_SAIL_UP);
    }

    public void OnBoatClose()
    {
        playerSounds.PlaySound(PlayerSound.PlayerSoundKeys.BOAT_SAIL_DOWN);
    }
	
	void OnDestroy()
	{
		Debug.Log ("script destroyed");
	}

    protected bool Reset()
	{
        return true;
	}

    //called from Path tween
    public void ResetPath()
    {
        isOnPathTween = false;
        OnChangeMovementEnabled(true);
        Debug.Log("ResetVelocity called");
        velocity = Vector3.zero;
        smoothedVelocity = Vector3.zero;
        ApplyAutoMove();
        transform.rotation = initialRotation;
    }
}
