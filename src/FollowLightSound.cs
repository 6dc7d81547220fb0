using UnityEngine;
// This script  plays an audio event when the player collides with the Trigger.

public class FollowLightSound : MonoBehaviour 
{
	private bool canRetrigger;	
	
	void Start()
	{		
		canRetrigger = true;		
	}
	
	void OnTriggerEnter(Collider other)
	{
        // canRetrigger blocks a second On event until an exit resets it.
        if (canRetrigger == true && other.gameObject.CompareTag("Player"))
        {
			canRetrigger = false;
			Fabric.EventManager.Instance.PostEvent("SFX_Misc_Followlight_On", this.gameObject);
		}		
	}
	
	void OnTriggerExit(Collider other)
	{
        if (other.gameObject.CompareTag("Player"))
        {
			// Every Player exit re-arms the trigger and posts Off.
			canRetrigger = true;
			Fabric.EventManager.Instance.PostEvent("SFX_Misc_Followlight_Off", this.gameObject);
		}		
	}
}
