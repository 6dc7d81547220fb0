/*
 * Reports a light entering or leaving play to listeners through Messenger events fired by its
 * sphere trigger, and enables or disables this component to match. Awake puts the object on the
 * GameplayLight layer and forces the collider into trigger mode so the trigger callbacks fire.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[AddComponentMenu("Game/Lights/GameplayLight %j")]
public class GameplayLight : MonoBehaviour {
	private Light _light;
	
	void Awake () {
		gameObject.layer = LayerMask.NameToLayer("GameplayLight");
		_light = GetComponent<Light>();
		
		if(!collider.isTrigger)
		{
			Debug.LogWarning(name + ": GameplayLight collider was no Trigger");
			collider.isTrigger = true;
		}
	}
	
	// only triggered if collider is enabled
	void OnTriggerEnter(){
		if(!(collider is SphereCollider)) return;
		
		Messenger<Light>.Invoke(GlobalNames.Event.LIGHT_ENABLE, _light);
		
		enabled = true;
	}

	void OnTriggerExit(){
		if(!(collider is SphereCollider)) return;
		
		Messenger<Light>.Invoke(GlobalNames.Event.LIGHT_DISABLE, _light);
		
		enabled = false;
	}
	
	void OnDestroy () {
		Messenger<Light>.Invoke(GlobalNames.Event.LIGHT_DESTROY, _light);
	}
}
