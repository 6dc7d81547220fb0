/*
 * Drives the shadow character's legacy Animation component from movement and crate state on every
 * frame. It also exposes event methods that other scripts call for landing, dashing, drops, button
 * presses, crate handling, respawn and death. Start sets clip wrap modes, speeds and layers once
 * and builds the idle name list. Update then chooses between box walk, box idle, walk, random idle
 * and falling. Update and setNewIdle share the idle choice through the timer fields, and the two
 * box idles alternate through a coroutine guarded by a waiting flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Game/Player/DrShadow/ShadowAnimations")]
public class PlayerAnimationShadow : MonoBehaviour {

	#region vars
		/// <summary>
		/// Seconds spent in the current random idle; Update adds deltaTime while standing and
		/// setNewIdle resets it to zero.
		/// </summary>
		private float timeSinceLastIdleAnimationsChange = 0.0f;
		private int currentIdleAnimation = 0;
		/// <summary>
		/// True while a changeBoxIdleAnimationAfterX coroutine is pending, so Update has only one
		/// switch scheduled at a time.
		/// </summary>
		private bool waitingForBoxIdleAnimationChange = false;
		private AnimationState DieState1;
		private AnimationState DieState2;
		private AnimationState DieState3;
		private AnimationState RespawnState;
		private AnimationState DieStateInAir;
		/// <summary>
		/// Cycles 0, 1, 2 through the three grounded death clips; in-air deaths leave it unchanged.
		/// </summary>
		private int currentDeathAnimation = 0;

		private CarryCrate carryCrateScript;

		public float walkAnimationSpeedModifier=2.5f;
		public float idleAnimationsSpeedModifier=1.0f;

		/// <summary>
		/// setNewIdle sets this to one play-through of the chosen idle; the starting 4 seconds
		/// apply until setNewIdle first runs.
		/// </summary>
		private float timeUntilNextIdleAnimationsChange=4.0f;
		/// <summary>
		/// Holds the list index of the active box idle, 8 for Box_idle and 9 for Box_idle02. The
		/// starting 10 matches neither, so a standing crate carrier gets no box idle until a box
		/// walk or DidPickUpCrate sets 8.
		/// </summary>
		private int currentBoxIdleAnimation=10;
		/// <summary>
		/// Filled by initIdles with the free idles at indices 0 to 7 and the box idles at 8 and 9.
		/// </summary>
		private List<string> idleAnimationsNamesList = new List<string>();
		
		#endregion

	void Awake()
	{
	}

	void Start()
	{
		// Cached once, because Update reads its carry flag on every grounded frame.
		carryCrateScript=Singleton<Player>.Instance.carryCrateScript;
		
		if(carryCrateScript==null)
		{
			Debug.Log("carryCrateScript is null");
		}
		
		// setNewIdle only updates its timing once this list is filled, so initIdles runs here
		// before any idle is chosen.
		initIdles();
		
		timeSinceLastIdleAnimationsChange=0.0f;
		currentIdleAnimation=0;
		currentBoxIdleAnimation=10;
		waitingForBoxIdleAnimationChange=false;

		//init Animation Clip Values
		AnimationState walkAnim=animation["walk_straight"];
		// Speeds up walking by the inspector factor, read only once here; for example, a clip
		// speed of 1 with the default 2.5 plays at 2.5.
		walkAnim.speed =walkAnim.speed*walkAnimationSpeedModifier;
		
		
		//box walk anim
		AnimationState BoxWalkForward = animation["BoxWalkForward"];
		BoxWalkForward.wrapMode = WrapMode.Loop;
		AnimationState BoxWalkBackward = animation["BoxWalkBackward"];
		BoxWalkBackward.wrapMode = WrapMode.Loop;
		
		//ship to box dropping
		AnimationState Box_drop = animation["Box_drop"];
		Box_drop.wrapMode = WrapMode.Once;
		// Higher layers take priority over layer 0, which the walk and idle cross-fades use, so
		// crate take, crate drop and button pushes play over locomotion.
		Box_drop.layer=4;
		
		AnimationState Box_take = animation["Box_take"];
		Box_take.wrapMode = WrapMode.Once;
		Box_take.layer=4;
		
		//sync animations with land
		AnimationState LandAnimation = animation["land"];
		LandAnimation.wrapMode = WrapMode.Once;
		// Layer 6 puts landing above dash, drops and crate actions, and Update also holds off all
		// locomotion choices while land plays.
		LandAnimation.layer = 6;

		AnimationState DashAnimation = animation["dash"];
		DashAnimation.layer = 5;

		AnimationState UnDashAnimation = animation["undash"];
		UnDashAnimation.wrapMode = WrapMode.Once;
		UnDashAnimation.layer = 5;
		
		//sync animations with button usage
		AnimationState ButtonPressing = animation["Button_push"];
		ButtonPressing.wrapMode = WrapMode.Once;
		ButtonPressing.layer = 4;
		
		
		//dropping when jump is pressed
		AnimationState Drop = animation["drop"];
		Drop.wrapMode = WrapMode.Loop;
		
		AnimationState Drop_Top = animation["Drop_Top"];
		Drop_Top.wrapMode = WrapMode.Once;
		Drop_Top.layer=5;
		
		AnimationState Drop_wall_upward = animation["Drop_wall_upward"];
		Drop_wall_upward.wrapMode = WrapMode.Once;
		Drop_wall_upward.layer=5;
		
		AnimationState Drop_wall_downward = animation["Drop_wall_downward"];
		Drop_wall_downward.wrapMode = WrapMode.Once;
		Drop_wall_downward.layer=5;

		//dying
		DieState1 = animation["dying_01"];
		DieState1.layer = 6;
		DieState1.wrapMode = WrapMode.Default;
		
		DieState2 = animation["dying_02"];
		DieState2.layer = 6;
		DieState2.wrapMode = WrapMode.Default;
		
		DieState3 = animation["dying_03"];
		DieState3.layer = 6;
		DieState3.wrapMode = WrapMode.Default;
		
		DieStateInAir = animation["InAir_dying"];
		DieStateInAir.layer = 3;
		DieStateInAir.wrapMode = WrapMode.Default;
		
		//respawn
		RespawnState = animation["Shadow_spawn"];
		RespawnState.wrapMode = WrapMode.Once;
	}
	
	void Update()
	{
		// Three outcomes: grounded and not landing chooses locomotion, airborne plays drop, and
		// grounded while land plays leaves the clips as they are.
		if(Singleton<Player>.Instance.drShadow.Movement.m_isGrounded && !animation.IsPlaying("land"))
		{
			if(carryCrateScript.shadowIsCarryingACrate)
			{
				// Crate walking needs more than 0.1 of movement, while the free walk below starts
				// at 0.01 on either axis.
				if(Singleton<Player>.Instance.drShadow.Movement.m_moveDirection.magnitude > 0.1f)
				{
					stopRespawnAnimation();
					// Box walk depends on facing: when facing right (forward.x at least 0.9),
					// moving right is forward and moving left is backward. If the facing lies
					// between -0.9 and 0.9, or the x movement stays within ±0.1, no new clip
					// starts.
					if(Singleton<Player>.Instance.drShadow.Movement.m_Transform.forward.x>=0.9f)
					{
						if(Singleton<Player>.Instance.drShadow.Movement.m_moveDirection.x > 0.1f)
						{
							animation.CrossFade("BoxWalkForward");
							currentBoxIdleAnimation=8;
						}
						else if(Singleton<Player>.Instance.drShadow.Movement.m_moveDirection.x < -0.1f)
						{
							animation.CrossFade("BoxWalkBackward");
							currentBoxIdleAnimation=8;
						}
					}
					else if(Singleton<Player>.Instance.drShadow.Movement.m_Transform.forward.x <= -0.9f)
					{
						// Facing left, the thresholds are mirrored: negative x walks forward.
						if(Singleton<Player>.Instance.drShadow.Movement.m_moveDirection.x < -0.1f)
						{
							animation.CrossFade("BoxWalkForward");
							currentBoxIdleAnimation=8;
						}
						else if(Singleton<Player>.Instance.drShadow.Movement.m_moveDirection.x > 0.1f)
						{
							animation.CrossFade("BoxWalkBackward");
							currentBoxIdleAnimation=8;
						}
					}
				}
				else
				{
					stopRespawnAnimation();
					// Standing with a crate alternates the two box idles;
					// changeBoxIdleAnimationAfterX times each switch, and the flag keeps a new
					// coroutine from starting on every frame.
					if(currentBoxIdleAnimation==8)
					{
						animation.CrossFade("Box_idle");

						if(!waitingForBoxIdleAnimationChange)
						{
							// Box_idle holds for four of its loops and Box_idle02 for one; for
							// example, a 2-second Box_idle switches after 8 seconds.
							StartCoroutine(changeBoxIdleAnimationAfterX(animation["Box_idle"].length*4));
							waitingForBoxIdleAnimationChange=true;
						}
					}
					else if(currentBoxIdleAnimation==9)
					{
						animation.CrossFade("Box_idle02");

						if(!waitingForBoxIdleAnimationChange)
						{
							StartCoroutine(changeBoxIdleAnimationAfterX(animation["Box_idle02"].length*1));
							waitingForBoxIdleAnimationChange=true;
						}
					}
				}
			}
			else
			{
				// The x axis is checked first, then y, and either one reaching 0.01 counts as
				// walking.
				if(Mathf.Abs(Singleton<Player>.Instance.drShadow.Movement.m_moveDirection.x) >= 0.01f)
				{
					stopRespawnAnimation();				

					// Resetting the idle while walking means each stop begins a freshly chosen
					// idle with its timer at zero.
					setNewIdle();
					animation.CrossFade("walk_straight");
				}
				else if(Mathf.Abs(Singleton<Player>.Instance.drShadow.Movement.m_moveDirection.y) >= 0.01f)
				{
					stopRespawnAnimation();				

					setNewIdle();
					animation.CrossFade("walk_straight");
				}
				else
				{					
					timeSinceLastIdleAnimationsChange+=Time.deltaTime;
					
					// Once a full play-through of the current idle has passed, a new random one is
					// chosen, which may be the same index again.
					if(timeSinceLastIdleAnimationsChange>timeUntilNextIdleAnimationsChange)
					{
						setNewIdle();
					}
					
					animation.CrossFade(idleAnimationsNamesList[currentIdleAnimation],0.3f);
				}
			}
		}
		else if(!Singleton<Player>.Instance.drShadow.Movement.m_isGrounded)
		{
			// Every airborne frame plays the looping drop clip, whether or not a crate is carried.
			animation.CrossFade("drop");
		}
	}
	
	public void setNewIdle()
	{
		timeSinceLastIdleAnimationsChange=0.0f;
		// Random.Range with ints excludes the upper bound, so indices 0 to 7 are chosen: the eight
		// idles, never the box idles.
		currentIdleAnimation=Random.Range(0,8);
		
		if(idleAnimationsNamesList.Count>0)
		{
			if(idleAnimationsNamesList[currentIdleAnimation]!=null)
			{
				// The wait is the clip length divided by the modifier, because initIdles
				// multiplied each idle's speed by the same factor; for example, a 3-second clip at
				// modifier 1.5 lasts 2 seconds. The modifier is read again here, while initIdles
				// read it only at Start.
				timeUntilNextIdleAnimationsChange=(animation[idleAnimationsNamesList[currentIdleAnimation]].length)*(1/idleAnimationsSpeedModifier);
			}
		}
	}
	
	public void DidLand(bool isStandinupwards)
	{
		// Landing restarts the idle choice and timer, and it stops dash and undash so neither
		// stays active on layer 5 after touchdown.
		setNewIdle();
		
		if(animation.IsPlaying("dash"))
		{
			animation.Stop("dash");
		}
		
		if(animation.IsPlaying("undash"))
		{
			animation.Stop("undash");
		}
		
		// Only an upright landing plays the land clip; ShadowGlue calls this with false when it
		// snaps the shadow onto ground, which only resets idle and dash state.
		if(isStandinupwards)
		{
			animation.CrossFade("land",0.2f);
		}
	}

	private void stopRespawnAnimation()
	{
		// Update calls this on any movement and on crate idling, so those cut the spawn clip
		// short.
		if(animation.IsPlaying("Shadow_spawn"))
		{
			animation.Stop("Shadow_spawn");
		}
	}
	
	public void DidPickUpCrate()
	{
		// Box walk and box idle expect 8 or 9, and setting 8 here makes the carry idle begin with
		// Box_idle right after the pick-up.
		currentBoxIdleAnimation=8;
		animation.Play("Box_take");
	}
	
	public void DroppedCrate()
	{
		animation.CrossFade("Box_drop");
	}

	public void Dash()
	{
		animation.CrossFade("dash");
	}

	public void TryToDoUnDash()
	{		
		animation.CrossFade("undash");
	}
	
	public void DidDrop(uint dropAnimation)
	{
		if(dropAnimation==2)
		{
			animation.Play("Drop_wall_downward");
		}
		else if(dropAnimation==3)
		{
			animation.Play("Drop_wall_upward");
		}
		else 
		{
			animation.Play("Drop_Top");
		}
	}
	
	//pushButton
	public void PushButton()
	{	
		// Resetting time and speed undoes what ReactivateButton leaves behind, so the push always
		// plays forward from the start.
		GetComponent<Animation>()["Button_push"].time=0;
		GetComponent<Animation>()["Button_push"].speed=1;
		
		setNewIdle();
		animation.CrossFade("Button_push");
	}
	
	public void ReactivateButton()
	{
		// Starting at the clip's end with speed -1 plays the push backwards.
		GetComponent<Animation>()["Button_push"].time=GetComponent<Animation>()["Button_push"].length;
		GetComponent<Animation>()["Button_push"].speed=-1;
		
		setNewIdle();
		animation.CrossFade("Button_push");
	}
	
	public void playRespawnAnimation()
	{
		// Clearing wasDying means the spawn clip plays once per death, not on every call.
		if (Singleton<Player>.Instance.wasDying)
		{
			animation.Play("Shadow_spawn");
			Singleton<Player>.Instance.wasDying = false;
		}
	}

	//death
	public float playDeathAnimation()
	{
		setNewIdle();
		
		if(Singleton<Player>.Instance.drShadow.Movement.m_isGrounded)
		{
			// The counter advances before each clip, so successive grounded deaths play dying_01,
			// dying_02 and dying_03 and then wrap. Each branch returns the clip length so the
			// caller can wait for the death to finish.
			switch(currentDeathAnimation)
			{
				case 0:
					currentDeathAnimation++;
					animation.CrossFade("dying_01");
					StartCoroutine(StopAfterX(animation["dying_01"].length,"dying_01"));
					return animation["dying_01"].length;
				case 1:
					currentDeathAnimation++;
					animation.CrossFade("dying_02");
					StartCoroutine(StopAfterX(animation["dying_02"].length,"dying_02"));
					return animation["dying_02"].length;
				case 2:
					currentDeathAnimation=0;		
					animation.CrossFade("dying_03");
					StartCoroutine(StopAfterX(animation["dying_03"].length,"dying_03"));
					return animation["dying_03"].length;
				// Reached only if the counter holds a value other than 0 to 2, and no shown code
				// sets one.
				default:
					animation.CrossFade("dying_01");
					StartCoroutine(StopAfterX(animation["dying_01"].length,"dying_01"));					
					return animation["dying_01"].length;
			}
		}
		else
		{
			animation.CrossFade("InAir_dying");
			StartCoroutine(StopAfterX(animation["InAir_dying"].length,"InAir_dying"));
			return animation["InAir_dying"].length;
		}
	}
	
	IEnumerator StopAfterX(float lenghtOfAnimation, string animationName)
	{	
		// Stops the named clip once its own length has passed.
		yield return new WaitForSeconds(lenghtOfAnimation);
		animation.Stop(animationName);
	}
	
	IEnumerator changeBoxIdleAnimationAfterX(float timeUntilNextBoxIdleChange)
	{	
		yield return new WaitForSeconds(timeUntilNextBoxIdleChange);
		// Flips between the two box idle indices and leaves any other value, such as the starting
		// 10, as it is. Clearing the flag afterwards lets Update schedule the next switch.
		if(currentBoxIdleAnimation==8)
		{
			currentBoxIdleAnimation=9;
		}
		else if(currentBoxIdleAnimation==9)
		{
			currentBoxIdleAnimation=8;
		}		
		
		waitingForBoxIdleAnimationChange=false;
	}
	
	private void initIdles()
	{
		//idle anim
		AnimationState idle_01Anim=animation["idle"];
		// Each idle's speed is scaled once here, and setNewIdle divides clip lengths by the same
		// modifier to get the real play time.
		idle_01Anim.speed =idle_01Anim.speed*idleAnimationsSpeedModifier;
		idle_01Anim.wrapMode = WrapMode.Loop;
		
		//idle_02
		AnimationState idle_02Anim=animation["idle_02"];
		idle_02Anim.speed =idle_02Anim.speed*idleAnimationsSpeedModifier;
		idle_02Anim.wrapMode = WrapMode.Loop;
		
		//idle_03
		AnimationState idle_03Anim=animation["idle_03"];
		idle_03Anim.speed =idle_03Anim.speed*idleAnimationsSpeedModifier;
		idle_03Anim.wrapMode = WrapMode.Loop;
		
		//idle_04
		AnimationState idle_04Anim=animation["idle_04"];
		idle_04Anim.speed =idle_04Anim.speed*idleAnimationsSpeedModifier;
		idle_04Anim.wrapMode = WrapMode.Loop;
		
		//idle_05
		AnimationState idle_05Anim=animation["idle_05"];
		idle_05Anim.speed =idle_05Anim.speed*idleAnimationsSpeedModifier;
		idle_05Anim.wrapMode = WrapMode.Loop;
		
		//idle_06
		AnimationState idle_06Anim=animation["idle_06"];
		idle_06Anim.speed =idle_06Anim.speed*idleAnimationsSpeedModifier;
		idle_06Anim.wrapMode = WrapMode.Loop;
		
		//idle_07
		AnimationState idle_07Anim=animation["idle_07"];
		idle_07Anim.speed =idle_07Anim.speed*idleAnimationsSpeedModifier;
		idle_07Anim.wrapMode = WrapMode.Loop;

		//idle_08
		AnimationState idle_08Anim=animation["idle_08"];
		idle_08Anim.speed =idle_08Anim.speed*idleAnimationsSpeedModifier;
		idle_08Anim.wrapMode = WrapMode.Loop;
		
		//box idle
		AnimationState Box_idle_01Anim=animation["Box_idle"];
		// The box idles are not scaled by the idle speed modifier.
		Box_idle_01Anim.wrapMode = WrapMode.Loop;
		
		AnimationState Box_idle_02Anim=animation["Box_idle02"];
		Box_idle_02Anim.wrapMode = WrapMode.Loop;

		// Order matters: setNewIdle indexes this list, so the idle clips must stay at indices 0 to
		// 7.
		idleAnimationsNamesList.Add("idle");
		idleAnimationsNamesList.Add("idle_02");
		idleAnimationsNamesList.Add("idle_03");
		idleAnimationsNamesList.Add("idle_04");
		idleAnimationsNamesList.Add("idle_05");
		idleAnimationsNamesList.Add("idle_06");
		idleAnimationsNamesList.Add("idle_07");
		idleAnimationsNamesList.Add("idle_08");
		idleAnimationsNamesList.Add("Box_idle");
		idleAnimationsNamesList.Add("Box_idle02");
	}
}
