using UnityEngine;


// This script fades volume in when a player enters a trigger and fades out when the player exits the trigger.  
// It also sets an initial Volume level in the Event Start so one trigger can be used with different target volume levels.

public class AudioZoneFader : MonoBehaviour 
{
	public string eventName = "SFX...";

		
	public float volumeToSet = 0.5f;
	
	void Start ()
	{       
		// Play, set volume, then stop with fade sets the event to volumeToSet before any player
		// has entered.
		Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.PlaySound, this.gameObject);
		// Each zone can use its own volumeToSet, even when zones share one event name.
		Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.SetVolume, volumeToSet, this.gameObject); 
		Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.StopSoundWithFade, this.gameObject);
	}
	
	void OnTriggerEnter(Collider other)
	{
        // Only colliders tagged Player start or stop the sound. Other colliders are ignored.
        if (other.gameObject.CompareTag("Player"))
        {
            Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.PlaySoundWithFade, this.gameObject);
        }
	}
	
	void OnTriggerExit(Collider other)
	{
        if (other.gameObject.CompareTag("Player"))
        {
            Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.StopSoundWithFade, this.gameObject);
        }
	}
    
}
