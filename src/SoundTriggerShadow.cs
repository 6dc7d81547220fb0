using UnityEngine;

public class SoundTriggerShadow : MonoBehaviour {

	private Shadowmovement pCS;

	/// <summary>
	/// Selects the footstep event below; values outside 0 to 5 play nothing.
	/// </summary>
	public int materialType; //To select a material type in inspector. 0 = default

	//Finds the Player to get isGrounded-Bool
	void Start () {
		
		// Needs an object named "Shadow" carrying Shadowmovement.
		pCS = GameObject.Find("Shadow").GetComponent<Shadowmovement>();
		//Debug error if class pCS not found
		if (!pCS)
			Debug.Log("error: pCS not found!"); 
	}

	//Post Event when Shadow "squeaks"
	void PostEventShadowSqueak () {
		//Checks if player is grounded
		if(pCS.m_isGrounded){
			Fabric.EventManager.Instance.PostEvent("SFX_Chars_Shadow_Squeak", gameObject); 
				}
	}
	
	
	//Post Event that triggers forSwitching the Sound
	void PostEventShadowWalk () {
		
		//Checks if player is grounded
		if(pCS.m_isGrounded){

			//switch-case for different materials
			switch (materialType) {

				//switch-case for default Material
			case (0):
				Fabric.EventManager.Instance.PostEvent("Default", gameObject); 
				break;
				
				//switch-case for wood
			case (1):
				Fabric.EventManager.Instance.PostEvent("SFX_Steps_Wood_Shadow_Walk", gameObject); 
				break;		
				
				//switch-case for weeds
			case (2):
				Fabric.EventManager.Instance.PostEvent("SFX_Steps_Weeds_Shadow_Walk", gameObject); 
				break;
				
				//switch-case for stone
			case (3):
				Fabric.EventManager.Instance.PostEvent("SFX_Steps_Stone_Shadow_Walk", gameObject); 
				break;
				
				//switch-case for metal
			case (4):
				Fabric.EventManager.Instance.PostEvent("SFX_Steps_Metal_Shadow_Walk", gameObject); 
				break;
			
				//switch-case for mud
			case (5):
				Fabric.EventManager.Instance.PostEvent("SFX_Steps_Mud_Shadow_Walk", gameObject); 
				break;
			}
		}	
	}
}
