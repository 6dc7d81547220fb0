using UnityEngine;


// This script fades volume in when a player enters a trigger and fades out when the player exits the trigger.

public class AudioZoneFadesOnly : MonoBehaviour 
{    
    public string eventName = "SFX...";

    /// <summary>
    /// Unlike AudioZoneFader, no start volume is set. Only colliders tagged Player fade the sound.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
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
