using UnityEngine;
// This script is triggered by Animation events in animation Clips and posts Fabric audio events.

public class AnimationEventSound : MonoBehaviour
{
	
	public string eventName = "SFX...";
	
	/// <summary>
	/// Animation clip events call this method by name, so renaming it breaks them.
	/// </summary>
	private void PostSoundEvent()
	{		
		Fabric.EventManager.Instance.PostEvent(eventName, this.gameObject);
	}
}
