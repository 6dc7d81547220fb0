using UnityEngine;
// This script  plays an audio event when the player collides with the Trigger.

public class DeathZoneLavaSound : MonoBehaviour 
{
	
	/// <summary>
	/// Posts on each entry by a Player-tagged collider. The name must match a Fabric event.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.CompareTag("Player"))
        {
			Fabric.EventManager.Instance.PostEvent("SFX_Misc_Lava_Burn", this.gameObject);
		}		
	}
}
