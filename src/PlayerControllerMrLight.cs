/*
 * Moves the character with a CharacterController in the X–Y plane, with Z pinned to 0 each frame,
 * from "Horizontal" and "Jump" input. Each Update records a jump press and advances the death
 * timer. It then runs the in-air turn checks, UpdateSmoothedMovementDirection, ApplyGravity and
 * ApplyJumping in that order, follows any active platform, and makes one Move from direction *
 * speed, verticalSpeed and inAirVelocity. Jump, apex and landing go out through SendMessage, so
 * both this class and PlayerAnimationLight receive them. OnDeath starts the dying clip, and after
 * its length plus 0.2 s Player.Instance is asked to reset. OnControllerColliderHit records
 * platforms and the surface type for sounds.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Player/MrLight/PlayerControllerMrLight")]

public class PlayerControllerMrLight : MonoBehaviour 
{
	public float maxRunSpeed;  
	public float maxWalkSpeed;
	/// <summary>
	/// Per-second rate added to runFasterOverTime and walkFasterOverTime; it drives both the run
	/// and the walk ramp.
	/// </summary>
	public float accelerationTimeWalkToRun;
	
	[HideInInspector]
	public float accelerationTimeWalkToWalkFaster = 10f;
	/// <summary>
	/// These act as upward speeds assigned to verticalSpeed, not as heights.
	/// </summary>
	public float maxJumpHeight;
	public float minJumpHeight;
	public float maxJumpSpeedStandingJump;
	
	/// <summary>
	/// Seconds after walking off a ledge during which a buffered jump press still jumps.
	/// </summary>
	public float ghostJumpTime;
	
	/// <summary>
	/// Subtracted from verticalSpeed per second while jumping with the button released, ending the
	/// rise sooner.
	/// </summary>
	public float fallSpeedWhenJumpButtonIsReleasedWhileJumping = 70.0f;
	/// <summary>
	/// A constant downward speed when airborne without a jump; it does not accelerate.
	/// </summary>
	public float fallSpeedWhenPlayerFallsOffPlatform;
	public float decelerationWhenReleasingRunButtonWhileJumping;
	
	public float inAirAcceleration;
	public float inAirAccelerationStandingJump;
	
	/// <summary>
	/// Subtracted per second while jumping with the button held, once the hold boost in
	/// ApplyJumping no longer applies.
	/// </summary>
	public float gravity;
	
	public float inAirTurnSpeed;
	
	public float rotationSmoothing;
	
	public float runInputBorder = 0.5f;				// value when analog stick has been pushed so far that you want to run
	
	[HideInInspector]
	public bool standingJump = false;
	
	[HideInInspector]
	public bool canControl = true;
	
	/// <summary>
	/// Set to 3 in Start; the hold boost in ApplyJumping only applies while verticalSpeed is at
	/// least this.
	/// </summary>
	[HideInInspector]
	public float minVerticalSpeed;
	
	/// <summary>
	/// Seconds after lastJumpTime during which holding jump keeps the rise at maxJumpHeight.
	/// </summary>
	[HideInInspector]
	public float jumpSpeedTime = 10;
	
	[HideInInspector]
	public bool isRunning = false;
	
	[HideInInspector]
	public bool dashAvailable = false;
	
	/// <summary>
	/// Airborne speed above this is treated as a running jump, for both in-air acceleration and
	/// turn slowdown.
	/// </summary>
	[HideInInspector]
	public float maxSpeed = 3f;
	
	[HideInInspector]
	public float walkSpeed;
	
	[HideInInspector]
	public float verticalSpeed;
	
	[HideInInspector]
	public float speed;
	
	/// <summary>
	/// Grows each grounded run frame and is added to runSpeed, so the ramp itself speeds up.
	/// </summary>
	[HideInInspector]
	public float runFasterOverTime = 0;
	
	[HideInInspector]
	public float walkFasterOverTime = 0;
	
	[HideInInspector]
	public bool hasBeenInLight = false;
	
	/// <summary>
	/// Actual displacement per second, measured after Move in Update.
	/// </summary>
	[HideInInspector]
	public Vector3 velocity;
	
	[HideInInspector]
	public bool jumping;
	
	[HideInInspector]
	public bool goingRight;
	
	[HideInInspector]
	public bool goingLeft;
	
	/// <summary>
	/// Guards OnDeath so it runs once per life; Reset clears it.
	/// </summary>
	[HideInInspector]
	public bool onDeathCalled;
	
	[HideInInspector]
	public bool turning;
	
	[HideInInspector]
	private float resetTimer;
	
	/// <summary>
	/// Set while airborne without a jump and cleared on the ground; it enables the ghost jump.
	/// </summary>
	[HideInInspector]
	private bool fallingOffPlatform;
	
	[HideInInspector]
	private float ghostJumpTimer;

	[HideInInspector]
	public float DyingAnimationTimeInSeconds = 1;
	
	/// <summary>
	/// Current run speed, starting at walkSpeed, capped at maxRunSpeed and set to 0 by side
	/// collisions.
	/// </summary>
	private float runSpeed;
	
	/// <summary>
	/// Reused each frame with z left at 0 to pin the character to the Z = 0 plane.
	/// </summary>
	private Vector3 ZisZero;
	
	public bool DisplaySpeedMeter;
	
	private Rect rect1 = new Rect(20, 70, 150, 50);
	private Rect rect2 = new Rect(20, 90, 100, 50);
	private Rect rect3 = new Rect(20, 110, 150, 50);
	private Rect rect4 = new Rect(20, 130, 100, 50);
	private Rect rect5 = new Rect(20, 150, 150, 50);
	private Rect rect6 = new Rect(20, 170, 100, 50);
	private Rect rect7 = new Rect(20, 190, 150, 50);
	private Rect rect8 = new Rect(20, 210, 100, 50);
	
	private float timeSinceOnDeathCalled = 0;
	
	// Sounds for landung, jumping and dying
	public PhysicMaterial woodMaterial;
	public PhysicMaterial weedsMaterial;
	public PhysicMaterial stoneMaterial;
	public PhysicMaterial metalMaterial;
	public PhysicMaterial mudMaterial;
	/// <summary>
	/// Last surface material hit, so the sound type is only recomputed when the material changes.
	/// </summary>
	private PhysicMaterial lastOccurred;
	
	// Trail
	private TrailRenderer trail;
	/// <summary>
	/// Original trail length, restored when full run speed is reached and after resetTrail.
	/// </summary>
	private float trailTime;
	public bool displayTrailRenderer = false;
	/// <summary>
	/// Subtracted from trail.time each grounded frame without running; at 0 or below the trail is
	/// disabled.
	/// </summary>
	public float trailDisappearSpeed;
		
	[HideInInspector]
	public PlayerAnimationLight playerAnimationLight;
	
	private SoundTriggerLight soundTriggerLight;
	
	[HideInInspector]
	public Vector3 direction;
	
	[HideInInspector]
	public Vector3 inAirVelocity;
	private float hangTime;
	private bool isMoving;
	
	
	// Jumping
	private float repeatJumpTime;  
	/// <summary>
	/// lastButtonTime of -10 means no buffered press; jumpTimeout buffers a press for 0.1 s.
	/// </summary>
	private float lastJumpTime;
	private float lastButtonTime;
	
	private float jumpTimeout;	
	
	private bool reachedApex;
	
	[HideInInspector]
	public CharacterController controller;

	public Vector3 spawnPoint;
	
	private LightDetermination lightDetermination;

	// Moving platforms
	[HideInInspector]
	public Transform activePlatform;
	/// <summary>
	/// Where the player stood on the platform, in platform-local and world space, captured after
	/// the last Move.
	/// </summary>
	private Vector3 activeLocalPlatformPoint;
	private Vector3 activeGlobalPlatformPoint;
	
	[HideInInspector]
	public Vector3 lastPlatformVelocity;
	
	[HideInInspector]
	public Vector3 lastPlatformVelocityWithoutDeltaTime;

	void Awake()
	{
		// Components are cached in Awake so Start, and PlayerAnimationLight, can use them.
		trail = GetComponentInChildren<TrailRenderer>();
		trailTime = trail.time;
		
		lightDetermination = transform.parent.GetComponent<LightDetermination>();
		
		controller = GetComponent<CharacterController>();
		
		soundTriggerLight = GetComponent<SoundTriggerLight>();

		playerAnimationLight = GetComponent<PlayerAnimationLight>();

	}

		
	void Start()
	{
		direction = transform.TransformDirection(Vector3.forward);
		
		ZisZero = Vector3.zero;
			
		hangTime = 0;
		isMoving = false;
		
		minVerticalSpeed = 3.0f;
		repeatJumpTime = 0.05f; 
		// These start values mean no jump is buffered at start.
		lastButtonTime = -10.0f;
		lastJumpTime = -1.0f;
		
		jumpTimeout = 0.1f;
		jumping = false;
		
		reachedApex = false;
		
		runSpeed = walkSpeed;
		timeSinceOnDeathCalled = 0;
		
		onDeathCalled = false;
		isRunning = false;
		
		lastOccurred = null;
		
		controller.detectCollisions = true;
	}

	/*
	 *  reset the player (after switching)
	 */
	public void Reset () 
	{

		verticalSpeed = 0f;
		speed = 0.0f;
		
		// Both the player root transform and this transform are moved to the checkpoint.
		Player.Instance.playerTransform.position = Player.Instance.currentCheckpoint.SpawnPosition;
		transform.position = Player.Instance.currentCheckpoint.SpawnPosition;
	
		inAirVelocity = Vector3.zero;
		// The player respawns facing +X.
		transform.rotation = Quaternion.LookRotation(Vector3.right);
		
		dashAvailable = false;
		hasBeenInLight = false;
		
		timeSinceOnDeathCalled = 0;
		onDeathCalled = false;
		isRunning = false;
		
		canControl = true;
		
		// Shrinks the trail to zero briefly so no streak is drawn from the death spot to the
		// spawn.
		StartCoroutine(resetTrail());
		playerAnimationLight.playRespawnAnimation();
		
	}
	
	/*
	 * set the player to die
	 */
	public void OnDeath () 
	{
		
		if (onDeathCalled) 
		{
			return;
		}

		// The dying clip's length sets how long UpdateTimeSinceOnDeathCalledAndCallReset waits.
		DyingAnimationTimeInSeconds = playerAnimationLight.playDeathAnimation();
		
		onDeathCalled = true;
		canControl = false;
	}
	
	
	/*
	 * calculate time after OnDeath was called
	 */
	private void UpdateTimeSinceOnDeathCalledAndCallReset()
	{
		timeSinceOnDeathCalled += Time.deltaTime;
		
		// E.g. a 1.5 s dying clip triggers the reset at 1.7 s; it repeats each frame until Reset
		// clears onDeathCalled.
		if (timeSinceOnDeathCalled >= (DyingAnimationTimeInSeconds + 0.2)) 
		{
			Player.Instance.tryToSwitchAndReset();
		}
	}
	
	/*
	 * return time of hang
	 */
	public float HangTime
	{
		get 
		{
			return hangTime;
		}
	}
	
	/*
	 * return speed
	 */
	public float Speed
	{
		get 
		{
			return speed;
		}
	}
	
	/*
	 * return wether player is moving or not
	 */
	public bool IsMoving
	{
		get 
		{
			return isMoving;
		}
		set 
		{
			// UpdateSmoothedMovementDirection overwrites this on the next frame.
			isMoving = value;
		}
	}
	
	/*
	 * return wether player is jumping or not
	 */
	public bool IsJumping
	{
		get 
		{
			return jumping;
		}
	}
	
	/*
	 * handle the input and setting speed and direction
	 */
	private void UpdateSmoothedMovementDirection()
	{
	
		float h = Input.GetAxis("Horizontal");
		
		if (!canControl) 
		{
			h = 0.0f;
		}
		
		// Stick values within ±0.1 count as no movement.
		isMoving = Mathf.Abs(h) > 0.1f;
		
		// Direction only changes outside the dead zone, so releasing the stick keeps the last
		// facing.
		if (h >= 0.1f) 
		{
			direction = new Vector3(1,0,0);
		}
		else if (h <= -0.1f) 
		{
			direction = new Vector3(-1,0,0);
		}

		if (controller.isGrounded) 
		{
			
			standingJump = false;
			
			float curSmooth = 0.0f;
			
			// && binds tighter than ||, so this reads h > border || (h < -border && canControl);
			// e.g. h = 0.8 with border 0.5 takes the run branch.
			if (h > runInputBorder || h < -runInputBorder && canControl) 
			{
				
				// curSmooth takes runSpeed before this frame's increase; e.g. with rate 2 at 0.02
				// s frames, runSpeed grows by 0.04, then 0.08, then 0.12.
				curSmooth = runSpeed;
				runFasterOverTime += Time.deltaTime * accelerationTimeWalkToRun;
				runSpeed = runSpeed + runFasterOverTime;
				
				// Reaching max run speed is the only place that sets isRunning and shows the full
				// trail.
				if (runSpeed >= maxRunSpeed) 
				{
					runSpeed = maxRunSpeed;
					
					isRunning = true;
					trail.time = trailTime;
					trail.enabled = true;
				}
				
			} 
			else if ( (h <= runInputBorder && h >= -runInputBorder ) || !canControl ) 
			{

				if (isMoving) 
				{
					
					// The walk speed ramps the same way and is capped at maxWalkSpeed.
					curSmooth = walkSpeed;
					walkFasterOverTime += Time.deltaTime * accelerationTimeWalkToRun;
					walkSpeed = walkSpeed + walkFasterOverTime;
					
					if (walkSpeed >= maxWalkSpeed) 
					{
						walkSpeed = maxWalkSpeed;
					}
					
				}
				
				
				
			}
				
			// Reads as !isMoving || (inside border && canControl): standing or walking ends
			// running and shrinks the trail.
			if (!isMoving || ( h <= runInputBorder && h >= -runInputBorder) && canControl ) 
			{
				isRunning = false;
				
				if (trail.time > 0) 
				{
					trail.time -= trailDisappearSpeed;
				}
				else
				{
					trail.enabled = false;
				}
				
			}
			

			
			// With no input curSmooth stays 0, so grounded speed stops at once.
			speed = curSmooth;
			
		} 
		else
		{
		
			// On a running jump, inAirVelocity pushes in the travel direction while velocity.x
			// stays within runSpeed.
			if (speed > maxSpeed) 
			{
				
				if (goingRight) 
				{
					if (velocity.x <= runSpeed) 
					{
						inAirVelocity += new Vector3(Mathf.Sign(h), 0, 0) * Time.deltaTime * inAirAcceleration;
					}
				}
				
				if (goingLeft) 
				{
					if (velocity.x >= -runSpeed) 
					{
						// Leftward, as the right branch is rightward: the sign of a released stick (0) is +1.
						inAirVelocity += new Vector3(-1, 0, 0) * Time.deltaTime * inAirAcceleration;
					}
				}
				
			}			
			else if (isMoving && goingRight)
			{
			
				// A yaw below 100 means facing about +X (LookRotation(right) is 90, left is 270);
				// a standing jump only accelerates forward.
				if (transform.eulerAngles.y < 100) 
				{
					inAirVelocity += new Vector3(Mathf.Sign(h), 0, 0) * Time.deltaTime * inAirAccelerationStandingJump;
					
					standingJump = true;
					
					// Caps standing-jump drift at maxJumpSpeedStandingJump, and at its negative on
					// the left side.
					if (inAirVelocity.x >= maxJumpSpeedStandingJump) 
					{
					
						inAirVelocity.x = maxJumpSpeedStandingJump;
					
					}
					
				}
				
			}
			else if (isMoving && goingLeft)
			{
				
				if (transform.eulerAngles.y > 100) 
				{
					inAirVelocity += new Vector3(Mathf.Sign(h), 0, 0) * Time.deltaTime * inAirAccelerationStandingJump;
					
					standingJump = true;
					
					if (inAirVelocity.x <= -maxJumpSpeedStandingJump) 
					{
					
						inAirVelocity.x = -maxJumpSpeedStandingJump;
					
					}
					
				}
				
			}
			else
			{
			
				standingJump = false;
			
			}
			
		
		}
		
	}
	
	/*
	 * apply jumping logic, calculate height of the jump
	 */
	private void ApplyJumping()
	{
		
		bool hold = Input.GetButton("Jump");
		
		// Prevent jumping too fast after each other
		if (controller.isGrounded) 
		{
			// A press buffered within jumpTimeout starts the jump; DidJump then clears
			// lastButtonTime so it fires once.
			if (Time.time < lastButtonTime + jumpTimeout) 
			{
				
				jumping = true;
				// Jumps start at minJumpHeight; holding the button raises the speed on later
				// frames.
				verticalSpeed = minJumpHeight;	// set jump height, these calculations are needed to calculate the maximum height you can jump (when you are pressing the jump button)

				SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);

			}
		} 
		else if (!controller.isGrounded && fallingOffPlatform && ghostJumpTimer < ghostJumpTime) 
		{
			// Ghost jump uses full maxJumpHeight; setting the timer to its limit allows only one
			// per fall.
			if (Time.time < lastButtonTime + jumpTimeout) 
			{
				
				jumping = true;
				verticalSpeed = maxJumpHeight;

				SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
				
				ghostJumpTimer = ghostJumpTime;
			}
		}
		else if (hold && lastJumpTime + jumpSpeedTime > Time.time && verticalSpeed >= minVerticalSpeed) 
		{
			// Since this runs after ApplyGravity, the subtraction is undone, so the rise stays at
			// maxJumpHeight while held, for up to jumpSpeedTime.
			verticalSpeed = maxJumpHeight;					// if you press the jump button, you jump more, do to the possible jumping calculations
															// we calculated a maximum high we can jump, and when you are pressing the jump button, you jump higher
		}
		
		if (velocity.x >= runSpeed) 
		{
			velocity.x = runSpeed;
		}
		else if (velocity.x <= -runSpeed) 
		{
			velocity.x = -runSpeed;
		}
		
	}
	
	/*
	 * apply the gravity, pull the player down
	 */
	private void ApplyGravity ()	
	{
		
		bool jumpButton = Input.GetButton("Jump");
		
		if (!canControl) 
		{
			jumpButton = false;
		}
	
		// send message to player animation, when player reaches the apex of the jump (triggerimg the falling animation)
		if (jumping && !reachedApex && verticalSpeed <= 0.0f) 
		{
			// Sent once per jump; DidJump clears reachedApex for the next one.
			reachedApex = true;
			
			SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
		}

		if (controller.isGrounded) 
		{
			// A small downward speed makes each Move press into the ground, keeping the controller
			// grounded.
			verticalSpeed = -controller.stepOffset;
			
			fallingOffPlatform = false;
			ghostJumpTimer = 0;
		} 
		else if (!controller.isGrounded && !jumping) 
		{
			// A plain fall uses a fixed speed and runs the ghost-jump timer.
			verticalSpeed = -fallSpeedWhenPlayerFallsOffPlatform;
		
			fallingOffPlatform = true;
			
			ghostJumpTimer += Time.deltaTime;
		}
		else if (jumping && !jumpButton) 
		{
			// Releasing jump mid-air applies the stronger release deceleration.
			verticalSpeed -= fallSpeedWhenJumpButtonIsReleasedWhileJumping * Time.deltaTime;
		} 
		else 
		{
			verticalSpeed -= gravity * Time.deltaTime;
		}

	}
	
	/*
	 * intialize the jumping
	 */
	void DidJump () 
	{
		jumping = true;
		reachedApex = false;
		
		lastJumpTime = Time.time;
		// Clears the buffered press so the same press cannot trigger a second jump.
		lastButtonTime = -10;
	}
	
	/*
	 * initialize the landing of the player
	 */
	void DidLand () 
	{
		// set speed to zero if character has left the ground and the movement-axis was zero
		if (Input.GetAxis("Horizontal") == 0.0f) 
		{
			// Landing with no horizontal input stops horizontal movement.
			speed = 0.0f;
		}
	}

	
	/*
	 * check if character is turning in air
	 */
	void checkIfCharacterIsTurninngInAir ()
	{
		// The flags keep the last nonzero input side, so they survive a released stick.
		if (Input.GetAxis("Horizontal") > 0.0f) 
		{
			goingRight = true;
			goingLeft = false;
		}
		if (Input.GetAxis("Horizontal") < 0.0f) 
		{
			goingLeft = true;
			goingRight = false;
		}
	}
	
	/*
	 * setting turning to normal speed, if necessary
	 */
	void slowDownIfCharacterIsTurningInAir()
	{
		
		// E.g. going right while still facing left (yaw near 270) on a running jump drops speed to
		// inAirTurnSpeed.
		if (goingRight && !controller.isGrounded && speed > maxSpeed) 
		{
			
			if (transform.eulerAngles.y > 100) 
			{
			
				speed = inAirTurnSpeed;
				turning = true;
			
			}
			
		}
		if (goingLeft && !controller.isGrounded && speed > maxSpeed) 
		{
			
			if (transform.eulerAngles.y < 100) 
			{
				
				speed = inAirTurnSpeed;
				turning = true;
				
			}
		}
		if (controller.isGrounded) 
		{
			turning = false;	
		}
	}
	
	/*
	 * set the horizontal and the vertical speed of the player
	 */
	public void setSpeeds (float horizontalSpeedToSet, float verticalSpeedToSet) 
	{
		speed = horizontalSpeedToSet;
		verticalSpeed = verticalSpeedToSet;
	}
	
	/*
	 * called each frame
	 */
	void Update () 
	{

		if (Input.GetButtonDown("Jump") && canControl) 
		{
			// Records the press time for ApplyJumping's buffer; ignored while control is off.
			lastButtonTime = Time.time;
		}
			
		if (onDeathCalled) 
		{
			UpdateTimeSinceOnDeathCalledAndCallReset();
		}		
		
		// Copies x and y into ZisZero, whose z stays 0, pinning the character to Z = 0.
		ZisZero.x = transform.position.x;
		ZisZero.y = transform.position.y;
		
		transform.position = ZisZero;
		
		checkIfCharacterIsTurninngInAir();
	
		slowDownIfCharacterIsTurningInAir();
		
		UpdateSmoothedMovementDirection();
		
		ApplyGravity ();
		
		ApplyJumping ();

		
		if (activePlatform != null) 
		{

			// Moves with the platform by how far the stored standing point moved since the last
			// frame.
			Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);	

			Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
			
			if (moveDistance != Vector3.zero) 
			{
				
				if (controller.enabled)
				{
					controller.Move(moveDistance);
				}
				
			}
			
			lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;
			lastPlatformVelocityWithoutDeltaTime = newGlobalPlatformPoint - activeGlobalPlatformPoint;
			
		} 
		else 
		{
			lastPlatformVelocity = Vector3.zero;

		}

		// Cleared each frame; OnControllerColliderHit sets it again during the Move below while
		// contact remains.
		activePlatform = null;

		Vector3 oldPosition = transform.position;
		
		// E.g. direction (1,0,0), speed 5, verticalSpeed -2 and inAirVelocity (1,0,0) give
		// (6,-2,0), scaled by deltaTime.
		Vector3 moveDirectionCalc = direction * speed + new Vector3(0, verticalSpeed, 0) + inAirVelocity;
		
		moveDirectionCalc *= Time.deltaTime;


		if (controller.enabled)
		{
			controller.Move (moveDirectionCalc);
		}
		

		velocity = (transform.position - oldPosition) / Time.deltaTime;

		// Saves the standing point in platform space for next frame's platform move.
		if (activePlatform != null) 
		{
			activeGlobalPlatformPoint = transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
		}

		if (direction.sqrMagnitude > 0.01)
		{
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (direction), Time.deltaTime * rotationSmoothing);
		}	

		if (controller.isGrounded) 
		{
			
			if(hasBeenInLight)
			{
				
				hasBeenInLight = false;
				
			}
			
			// In-air drift is only kept while airborne.
			inAirVelocity = Vector3.zero;
			
			if (jumping) 
			{

				jumping = false;
				// Reaches both this DidLand and PlayerAnimationLight's DidLand.
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);

				Vector3 jumpMoveDirection = direction * speed + inAirVelocity;

				if (jumpMoveDirection.sqrMagnitude > 0.01f)
				{
					direction = jumpMoveDirection.normalized;
				}
			}
		}
		
	}

	public IEnumerator resetTrail()
	{
		// Hides the trail for 0.1 s, then restores its saved length.
		trail.time = 0;
		yield return new WaitForSeconds(0.1f);
		trail.time = trailTime;
	}

	
	/*
	 * called when controller hits collider
	 */
	void OnControllerColliderHit (ControllerColliderHit hit) 
	{

		// Landing on an upward-facing surface makes it the active platform.
		if (hit.moveDirection.y < -0.9f && hit.normal.y > 0.9f)
		{
			activePlatform = hit.collider.transform;
		}
		else if (hit.moveDirection.y > 0.9f && hit.normal.y < -0.9f)
		{
			// Hitting a ceiling replaces the rise with a downward speed of five gravity steps.
			verticalSpeed = -5* gravity * Time.deltaTime;
		}
		else if (hit.moveDirection.x < -0.9f && hit.normal.x > 0.9f) 
		{
			// A side hit resets runSpeed, restarting the run ramp, and attaches to the hit object.
			runSpeed = 0;
			activePlatform = hit.collider.transform;				
		}
		else if (hit.moveDirection.x > 0.9f && hit.normal.x < -0.9f)
		{
			runSpeed = 0;
			activePlatform = hit.collider.transform;
		}
		
		if(hit.collider.material != lastOccurred)
		{
			if(hit.collider.material.name == "Default (Instance)")
			{
				return;
			}
			
			lastOccurred = hit.collider.material;
			
			// Unity names instanced materials with an added " (Instance)", so names are compared
			// with that suffix; types 1 to 5 go to soundTriggerLight.
			if(hit.collider.material.name == woodMaterial.name + " (Instance)")
			{
				soundTriggerLight.materialType = 1;
			}else
			
			if(hit.collider.material.name == weedsMaterial.name + " (Instance)")
			{
				soundTriggerLight.materialType = 2;
			}else
			
			if(hit.collider.material.name == stoneMaterial.name + " (Instance)")
			{
				soundTriggerLight.materialType = 3;
			}else
			
			if(hit.collider.material.name == metalMaterial.name + " (Instance)")
			{
				soundTriggerLight.materialType = 4;
			}else
			
			if(hit.collider.material.name == mudMaterial.name + " (Instance)")
			{
				soundTriggerLight.materialType = 5;
			}
		}
	}
	
}
