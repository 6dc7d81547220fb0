using UnityEngine;

/// <summary>
/// Enables every light in lights when a trigger collider of a listed triggerableLight object enters
/// this trigger, and disables them all when it leaves. Non-trigger colliders are ignored.
/// </summary>
public class TurnOnTheLight : MonoBehaviour {
	public GameObject[] triggerableLight;
	public Light[] lights;

	void OnTriggerEnter (Collider other)
	{
		if (other.isTrigger) {
			foreach (GameObject eachPart in triggerableLight) {
				if (eachPart == other.gameObject) {
					foreach (Light eachLight in lights) {
						eachLight.enabled = true;
					}
				}
			}
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.isTrigger) {
			foreach (GameObject eachPart in triggerableLight) {
				
				if (eachPart == other.gameObject) {
					foreach (Light eachLight in lights) {
						eachLight.enabled = false;
					}
				}
			}
		}
	}
}
