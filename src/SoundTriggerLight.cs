/*
 * Posts Fabric sound events for Mr Light's movement, chosen by the materialType set on this
 * component. Update posts a run-start sound. The PostEventLight methods post step, jump and land
 * events for the material, and the walk, idle and run steps are gated by the state of the
 * PlayerControllerMrLight found on the "MrLight" object.
 */
using UnityEngine;
using Fabric;

public class SoundTriggerLight : MonoBehaviour {
	
	private PlayerControllerMrLight pCL;
			
	private enum MaterialTypes {
		Default = 0,
		Wood = 1,
		Weeds = 2,
		Stone = 3,
		Metal = 4,
		Mud = 5
	}
	
	/// <summary>
	/// An integer from 0 to 5 in the order of MaterialTypes; any other value makes every switch
	/// below post nothing.
	/// </summary>
	public int materialType;
	
	private bool enableRunSound;
	
	
	// Use this for initialization
	void Start () {
		// Awake does the same lookup and reset, so both Awake and Start set pCL and clear
		// enableRunSound.
		pCL = GameObject.Find("MrLight").GetComponent<PlayerControllerMrLight>(); //lookfor PlayerControllerMrLight and use it
		if(!pCL) {
			Debug.Log("error: pCL not found!");
		}
		
		enableRunSound = false;
	}
	
	void Awake() {
		pCL = GameObject.Find("MrLight").GetComponent<PlayerControllerMrLight>(); //lookfor PlayerControllerMrLight and use it
		if(!pCL) {
			Debug.Log("error: pCL not found!");
		}
		
		enableRunSound = false;
	}
	
	/// <summary>
	/// enableRunSound arms the run-start sound: it is set on any frame without running and cleared
	/// after one post, so each run posts the sound once, on its first running frame.
	/// </summary>
	void Update () {
		if(pCL.isRunning && enableRunSound) {
			EventManager.Instance.PostEvent ( "SFX_Chars_Light_Start_Run", null );
			enableRunSound = false;
		} else if (!pCL.isRunning) {
			enableRunSound = true;
		}
	}
	
	void PostEventLightWalk() {
		if(!pCL.IsJumping && pCL.IsMoving && pCL.controller.isGrounded)
		{
			switch(materialType)
			{
			case 0: EventManager.Instance.PostEvent("Default",this.gameObject);
				break;
			case 1: EventManager.Instance.PostEvent("SFX_Steps_Wood_Light_Walk",this.gameObject);
				break;
			case 2: EventManager.Instance.PostEvent("SFX_Steps_Weeds_Light_Walk",this.gameObject);
				break;
			case 3: EventManager.Instance.PostEvent("SFX_Steps_Stone_Light_Walk",this.gameObject);
				break;
			case 4: EventManager.Instance.PostEvent("SFX_Steps_Metal_Light_Walk",this.gameObject);
				break;
			case 5: EventManager.Instance.PostEvent("SFX_Steps_Mud_Light_Walk",this.gameObject);
				break;
			}
		}
	}
	
	/// <summary>
	/// Idle uses the walk step events and requires the controller to be grounded, not jumping and
	/// not moving.
	/// </summary>
	void PostEventLightIdle() {
		if(!pCL.IsJumping && !pCL.IsMoving && pCL.controller.isGrounded)
		{
			switch(materialType)
			{
			case 0: EventManager.Instance.PostEvent("Default",this.gameObject);
				break;
			case 1: EventManager.Instance.PostEvent("SFX_Steps_Wood_Light_Walk",this.gameObject);
				break;
			case 2: EventManager.Instance.PostEvent("SFX_Steps_Weeds_Light_Walk",this.gameObject);
				break;
			case 3: EventManager.Instance.PostEvent("SFX_Steps_Stone_Light_Walk",this.gameObject);
				break;
			case 4: EventManager.Instance.PostEvent("SFX_Steps_Metal_Light_Walk",this.gameObject);
				break;
			case 5: EventManager.Instance.PostEvent("SFX_Steps_Mud_Light_Walk",this.gameObject);
				break;
			}
		}
	}
	
	void PostEventLightRun() {
		if(!pCL.IsJumping && pCL.IsMoving && pCL.controller.isGrounded)
		{
			switch(materialType)
			{
			case 0: EventManager.Instance.PostEvent("Default",this.gameObject);
				break;
			case 1: EventManager.Instance.PostEvent("SFX_Steps_Wood_Light_Run",this.gameObject);
				break;
			case 2: EventManager.Instance.PostEvent("SFX_Steps_Weeds_Light_Run",this.gameObject);
				break;
			case 3: EventManager.Instance.PostEvent("SFX_Steps_Stone_Light_Run",this.gameObject);
				break;
			case 4: EventManager.Instance.PostEvent("SFX_Steps_Metal_Light_Run",this.gameObject);
				break;
			case 5: EventManager.Instance.PostEvent("SFX_Steps_Mud_Light_Run",this.gameObject);
				break;
			}
		}
	}
	
	/// <summary>
	/// Posts the jump sound plus the material's run step event, without checking whether the
	/// character is grounded or jumping.
	/// </summary>
	void PostEventLightJump() {
		EventManager.Instance.PostEvent("SFX_Chars_Light_Jump",this.gameObject);
		switch(materialType)
		{
		case 0: EventManager.Instance.PostEvent("Default",this.gameObject);
			break;
		case 1: EventManager.Instance.PostEvent("SFX_Steps_Wood_Light_Run",this.gameObject);
			break;
		case 2: EventManager.Instance.PostEvent("SFX_Steps_Weeds_Light_Run",this.gameObject);
			break;
		case 3: EventManager.Instance.PostEvent("SFX_Steps_Stone_Light_Run",this.gameObject);
			break;
		case 4: EventManager.Instance.PostEvent("SFX_Steps_Metal_Light_Run",this.gameObject);
			break;
		case 5: EventManager.Instance.PostEvent("SFX_Steps_Mud_Light_Run",this.gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Landing posts only the material's land event, with no check on movement state.
	/// </summary>
	void PostEventLightLand() {
		switch(materialType)
		{
		case 0: EventManager.Instance.PostEvent("Default",this.gameObject);
			break;
		case 1: EventManager.Instance.PostEvent("SFX_Steps_Wood_Land",this.gameObject);
			break;
		case 2: EventManager.Instance.PostEvent("SFX_Steps_Weeds_Land",this.gameObject);
			break;
		case 3: EventManager.Instance.PostEvent("SFX_Steps_Stone_Land",this.gameObject);
			break;
		case 4: EventManager.Instance.PostEvent("SFX_Steps_Metal_Land",this.gameObject);
			break;
		case 5: EventManager.Instance.PostEvent("SFX_Steps_Mud_Land",this.gameObject);
			break;
		}
	}
}
