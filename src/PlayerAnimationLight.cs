/*
 * Drives the character's legacy Animation component from the state that PlayerControllerMrLight
 * exposes. Start sets each clip's layer, wrap mode and speed, and Update then picks fall, run,
 * walk or idle clips every frame. The controller calls playDeathAnimation and playRespawnAnimation
 * directly, and its SendMessage calls reach DidJump, DidLand and DidJumpReachApex here. Clips on
 * higher layers override lower ones: jump, fall and land sit on 2, dying on 3 and spawn on 4,
 * above movement and idles on 1. Idle clips change at random after each idle's scaled length, and
 * the walk clip advances each time walking stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PlayerAnimationLight : MonoBehaviour {
	
	
	
	/// <summary>
	/// Fetched in Start from the same object; Update reads IsMoving, IsJumping, isRunning and
	/// controller.isGrounded from it every frame.
	/// </summary>
	private PlayerControllerMrLight playerController;
	
	//animation speed modifiers
	public float walkAnimationSpeedModifier = 2.5f;
	/// <summary>
	/// The run, jump, fall, brake and walk modifiers multiply each clip's existing speed once in
	/// Start, so changing them later has no effect.
	/// </summary>
	public float runAnimationSpeedModifier = 1.5f;
	public float jumpAnimationSpeedModifier = 1f;
	/// <summary>
	/// Assigned as the absolute land speed, not a multiplier, both in Start and in DidLand when
	/// landing without moving.
	/// </summary>
	public float LandAnimationSpeedNotMoving = 1f;
	public float brakeAnimationSpeedModifier = 1f;
	public float fallAnimationSpeedModifier = 1f;
	
	/// <summary>
	/// Besides scaling idle speed, it stretches the idle timer in setNewIdle: a 4 s clip with
	/// modifier 2 gives 4 * (1 / 2) = 2 s before the next idle.
	/// </summary>
	public float idleAnimationsSpeedModifier = 1f;
	
	/// <summary>
	/// Filled by initIdles; setNewIdle draws indices 0 to 9, so the list must hold the ten idle
	/// names.
	/// </summary>
	private List<string> animationsNamesList = new List<string>();
	
	public float hangTimeUntilFallAnimation = 0.05f;
	
	private float timeSinceLastIdleAnimationsChange = 0;
	
	/// <summary>
	/// Starts at 4 s, then setNewIdle replaces it with the chosen idle clip's scaled length.
	/// </summary>
	private float timeUntilNextIdleAnimationsChange = 4.0f;
	
	/// <summary>
	/// Cycles 0 to 3 in playDeathAnimation, so grounded deaths rotate through the four dying clips.
	/// </summary>
	private int currentDeathAnimation = 0;
	
	/// <summary>
	/// Walk variant index 0 to 3, advanced in Update on the frame walking stops.
	/// </summary>
	private int currentWalkAnimation = 0;
	
	private int currentIdleAnimation = 0;
	
	
	
	
	//animation states
	private AnimationState DieState1;
	private AnimationState DieState2;
	private AnimationState DieState3;
	private AnimationState DieState4;
	private AnimationState RespawnState;
	private AnimationState DieStateInAir;
	private AnimationState LandState;
	
	/// <summary>
	/// Set while walking so the first frame without movement advances the walk variant exactly
	/// once.
	/// </summary>
	private bool MrLightWasWalking = false;
	/// <summary>
	/// Tracks falling that did not start with a jump; detectAndPlayFallWithoutJump sets and clears
	/// these.
	/// </summary>
	private bool MrLightIsFalling = false;
	private bool MrLightIsPlayingFallAnimation = false;
	private float TimeSinceMrLightStartedFalling = 0;
	
	void Start()
	{
		
		//init the idle animations
		initIdles();
		
		this.timeSinceLastIdleAnimationsChange = 0.0f;
		
		this.currentIdleAnimation = 0;
		
		
		this.MrLightWasWalking = false;
		this.MrLightIsFalling = false;
		this.MrLightIsPlayingFallAnimation = false;
		this.TimeSinceMrLightStartedFalling = 0;
		
		//init normal animations
		AnimationState jumpPeakState = animation["Jump_peak"];
		// Airborne clips share layer 2 so they override the layer-1 walk, run and idle clips while
		// in the air.
		jumpPeakState.layer = 2;
		jumpPeakState.wrapMode = WrapMode.Once;
		
		AnimationState jumpState = animation["jump"];
		jumpState.layer = 2;
		jumpState.speed = jumpState.speed * jumpAnimationSpeedModifier;
		jumpState.wrapMode = WrapMode.Loop;
		
		AnimationState fallState = animation["Fall"];
		fallState.layer = 2;
		fallState.speed = fallState.speed * fallAnimationSpeedModifier;
		fallState.wrapMode = WrapMode.Loop;
		
		LandState = animation["land"];
		LandState.layer = 2;
		// DidLand overwrites this speed on every landing.
		LandState.speed = LandAnimationSpeedNotMoving;
		LandState.wrapMode = WrapMode.Once;
		
		AnimationState runState = animation["run"];
		runState.layer = 1;
		runState.speed = runState.speed * runAnimationSpeedModifier;
		runState.wrapMode = WrapMode.Loop;
		
		AnimationState walkState = animation["walk"];
		walkState.layer = 1;
		walkState.speed = walkState.speed * walkAnimationSpeedModifier;
		walkState.wrapMode = WrapMode.Loop;
		
		// The same variable configures each of the four walk variants identically.
		walkState = animation["walk_02"];
		walkState.layer = 1;
		walkState.speed = walkState.speed * walkAnimationSpeedModifier;
		walkState.wrapMode = WrapMode.Loop;
		
		walkState = animation["walk_03"];
		walkState.layer = 1;
		walkState.speed = walkState.speed * walkAnimationSpeedModifier;
		walkState.wrapMode = WrapMode.Loop;
		
		walkState = animation["walk_04"];
		walkState.layer = 1;
		walkState.speed = walkState.speed * walkAnimationSpeedModifier;
		walkState.wrapMode = WrapMode.Loop;
		
		
		AnimationState brakeState = animation["brake"];
		brakeState.layer = 1;
		brakeState.speed = brakeState.speed * brakeAnimationSpeedModifier;
		brakeState.wrapMode = WrapMode.Once;
		
		//init die and respawn animations
		DieState1 = animation["dying_01"];
		// Dying clips use ClampForever to hold their last frame until playRespawnAnimation calls
		// Stop.
		DieState1.layer = 3;
		DieState1.wrapMode = WrapMode.ClampForever;
		
		DieState2 = animation["dying_02"];
		DieState2.layer = 3;
		DieState2.wrapMode = WrapMode.ClampForever;
		
		DieState3 = animation["dying_03"];
		DieState3.layer = 3;
		DieState3.wrapMode = WrapMode.ClampForever;
		
		DieState4 = animation["dying_04"];
		DieState4.layer = 3;
		DieState4.wrapMode = WrapMode.ClampForever;
		
		DieStateInAir = animation["InAir_dying"];
		DieStateInAir.layer = 3;
		DieStateInAir.wrapMode = WrapMode.ClampForever;
		
		RespawnState = animation["Light_spawn"];
		// Layer 4 puts the spawn clip above every other clip; stopRespawnAnimation cuts it once
		// the player moves or jumps.
		RespawnState.layer = 4;
		RespawnState.wrapMode = WrapMode.Once;
		
		// Start runs before the first Update, so the controller is available by the time Update
		// reads it.
		playerController = GetComponent<PlayerControllerMrLight>();
		
	}
	
	//play animations and walk/run/idle logic
	void Update () 
	{
		//logic for choosing the new idle when the character is walking (stops the play, and choose a new idle)
		if (this.MrLightWasWalking) 
		{
			// When walking ends, the variant advances and wraps after 4, e.g. 3 becomes 0, so the
			// next walk uses the next clip.
			if (!playerController.IsMoving) 
			{
				this.MrLightWasWalking = false;
				
				this.currentWalkAnimation++;
				
				if (currentWalkAnimation >= 4)
				{
					currentWalkAnimation = 0;
				}
				
			}
		}
		
		//fall logic
		detectAndPlayFallWithoutJump();
		
		
		//preventing accessing other normal animations when doing the jump animation
		if (!playerController.IsJumping) 
		{
			//check if the character is moving or not
			if(playerController.IsMoving)
			{
				//stopping the respawn animation when moving
				stopRespawnAnimation();
				
				// Resetting the idle while moving restarts the idle timer, so standing still
				// begins with a fresh random idle.
				setNewIdle();
				
				//play run animation
				if(playerController.isRunning)
				{
					animation.CrossFade("run", 0.2f);
				}
				
				//play walk animation and set boolean to true
				else
				{
					playWalkAnimation();
					
					this.MrLightWasWalking = true;
					
				}
			}
			
			//not moving, playing idles, setting new ones after each animation
			else
			{
				
				// The idle timer only grows while grounded logic runs and the player stands still.
				this.timeSinceLastIdleAnimationsChange += Time.deltaTime;
				
				// Once the current idle's scaled length has passed, a new random idle is drawn.
				if(this.timeSinceLastIdleAnimationsChange > this.timeUntilNextIdleAnimationsChange)
				{
					
					setNewIdle();
					
				}
				
									
				// Runs every idle frame; the clip name only changes when setNewIdle changes the
				// index.
				animation.CrossFade(animationsNamesList[currentIdleAnimation], 0.3f);
				
			}
			
		}

	}
	
	//init all idle animations
	private void initIdles()
	{
		// Each of the ten idles goes on layer 1, looping and scaled by the idle modifier.
		AnimationState idleAnimation = animation["idle"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_02"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_03"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_04"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_05"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_06"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_07"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_08"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_09"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		idleAnimation = animation["idle_10"];
		idleAnimation.layer = 1;
		idleAnimation.speed = idleAnimation.speed * idleAnimationsSpeedModifier;
		idleAnimation.wrapMode = WrapMode.Loop;
		
		
		// The names are added in the same order, so index 0 is "idle" and index 9 is "idle_10".
		animationsNamesList.Add("idle");
		animationsNamesList.Add("idle_02");
		animationsNamesList.Add("idle_03");
		animationsNamesList.Add("idle_04");
		animationsNamesList.Add("idle_05");
		animationsNamesList.Add("idle_06");
		animationsNamesList.Add("idle_07");
		animationsNamesList.Add("idle_08");
		animationsNamesList.Add("idle_09");
		animationsNamesList.Add("idle_10");
	}

	//play random idle
	public void setNewIdle()
	{
		this.timeSinceLastIdleAnimationsChange = 0.0f;
		
		// Random.Range with int arguments excludes the upper bound, giving 0 to 9, one for each
		// listed name.
		this.currentIdleAnimation = Random.Range(0,10);
		
		// The index must be below Count, which holds once initIdles has added its ten names.
		if (animationsNamesList.Count > 0 && animationsNamesList[currentIdleAnimation] != null) 
		{
			
			// Timer equals clip length divided by the modifier, e.g. 6 s at modifier 1.5 gives 4
			// s.
			timeUntilNextIdleAnimationsChange = this.animation[this.animationsNamesList[currentIdleAnimation]].length * (1.0f / idleAnimationsSpeedModifier);
			
		}
	}
	
	//stopping the respawn animation
	private void stopRespawnAnimation()
	{
		// Keeps the layer-4 spawn clip from covering movement or jump clips.
		if (animation.IsPlaying("Light_spawn")) 
		{
			animation.Stop("Light_spawn");
		}
	}

	//play different walkanimations
	private void playWalkAnimation()
	{
		// Maps currentWalkAnimation 0 to 3 onto the four walk clips; any other value falls back to
		// "walk".
		switch (currentWalkAnimation) 
		{
			
			case 0: animation.CrossFade("walk");
				break;
			
			case 1: animation.CrossFade("walk_02");
				break;
			
			case 2: animation.CrossFade("walk_03");
				break;
			
			case 3: animation.CrossFade("walk_04");
				break;
			
			default: animation.CrossFade("walk");
	        	break;
	        	
		}
	}

	//send message from player controller when player has jumped
	void DidJump () 
	{
		// Reached through the controller's SendMessage("DidJump"), which also runs the
		// controller's own DidJump.
		setNewIdle();
		
		stopRespawnAnimation();
		
		// Forwards the jump to other components on the object; with DontRequireReceiver, a missing
		// receiver is ignored.
		SendMessage("PostEventLightJump", SendMessageOptions.DontRequireReceiver);
		
		animation.CrossFade("jump",0.1f);
	}
	
	//play respawn animation and check if the player dyied before
	public void  playRespawnAnimation () 
	{
		// Stops every clip, including a dying pose held by ClampForever.
		animation.Stop();
		
		// Only after a death is the fall state cleared and the spawn clip played; clearing
		// wasDying lets a later respawn skip this.
		if (Player.Instance.wasDying) 
		{
			
			if(animation.IsPlaying("Fall"))
			{
				animation.Stop("Fall");
			}
			
			MrLightIsFalling = false;
			MrLightIsPlayingFallAnimation = false;
			TimeSinceMrLightStartedFalling = 0;
			
			animation.CrossFade("Light_spawn");
			
			Player.Instance.wasDying = false;
			
		}
		
	
	}

	//send message from player controller when player has landed
	void DidLand () 
	{
		
		// Once OnDeath has run, a landing must not replace the dying clip.
		if (playerController.onDeathCalled) 
		{
			return;
		}
		
		
		SendMessage("PostEventLightLand", SendMessageOptions.DontRequireReceiver);
		
		if (playerController.IsMoving) 
		{
			
			// Speed 100 ends the land clip almost at once when landing on the move, so run or walk
			// takes over without a visible landing.
			animation["land"].speed = 100;
			animation.CrossFade("land",0.1f);
			
		}
		else
		{
			
			animation["land"].speed = LandAnimationSpeedNotMoving;
			animation.CrossFade("land",0.1f);
			
		}
		
		
	}
	
	//send message from player controller when player has reached the apex of the jumpe
	void DidJumpReachApex () 
	{
		// Sent once per jump by the controller's ApplyGravity when vertical speed reaches zero.
		animation.CrossFade("Fall", 0.2f);
	}
	
	//send message from player controller when player has died
	public float playDeathAnimation()
	{
		// Returns the chosen clip's length, which the controller stores as
		// DyingAnimationTimeInSeconds to time the reset.
		setNewIdle();
		
		if (playerController.controller.isGrounded) 
		{
			
			// E.g. the first grounded death plays dying_01, the fourth plays dying_04 and resets
			// the index to 0.
			switch (currentDeathAnimation) 
			{
			
				case 0: currentDeathAnimation++;
						animation.CrossFade("dying_01");
						return animation["dying_01"].length;
						
				case 1: currentDeathAnimation++;
						animation.CrossFade("dying_02");
						return animation["dying_02"].length;
				
				case 2: currentDeathAnimation++;
						animation.CrossFade("dying_03");
						return animation["dying_03"].length;
					
				case 3: currentDeathAnimation = 0;
						animation.CrossFade("dying_04");
						return animation["dying_04"].length;
					
				default: animation.CrossFade("dying_01");
						return animation["dying_01"].length;
					
			}
			
			
		}
		else
		{
			
			// An in-air death does not advance the grounded rotation.
			animation.CrossFade("InAir_dying");
			
			return animation["InAir_dying"].length;
			
		}
	}
	
	//stop animation after x seconds
	IEnumerator StopAfterX (float lenghtOfAnimation, string animationName) 
	{
		// Waits the given seconds, then stops the named clip.
		yield return new WaitForSeconds(lenghtOfAnimation);
		
		animation.Stop(animationName);

	}

	//detect fall without jump
	void detectAndPlayFallWithoutJump () 
	{

		// Leaving the ground without a jump counts as falling.
		if (!playerController.IsJumping && !playerController.controller.isGrounded) 
		{
			MrLightIsFalling = true;
		}
		if (playerController.controller.isGrounded) 
		{
			MrLightIsFalling = false;
			TimeSinceMrLightStartedFalling = 0;
		}
		// The controller only sends DidLand after a jump, so a landing from a plain fall calls
		// this component's DidLand directly.
		if (MrLightIsPlayingFallAnimation && playerController.controller.isGrounded) 
		{
			DidLand();
			MrLightIsFalling = false;
			MrLightIsPlayingFallAnimation = false;
			TimeSinceMrLightStartedFalling = 0;
		}
		
		if (MrLightIsFalling) 
		{
			TimeSinceMrLightStartedFalling += Time.deltaTime;
		}
		
		// After 0.2 s airborne without a jump (about 12 frames at 60 fps) the fall clip starts and
		// is faded in again every frame until landing.
		if (TimeSinceMrLightStartedFalling >= 0.2f) 
		{
			
			MrLightIsPlayingFallAnimation = true;
			
			animation.CrossFade("Fall", 0.2f);
			
		}
		
	}
	
	
}
