using UnityEngine;

/// <summary>
/// Marks the switch the shadow faces as usable and clears the mark when the shadow faces away.
/// </summary>
public class GameSwitchHandling : MonoBehaviour {
	
	/// <summary>
	/// Stored as an int in activeButtonType so the clearing code can switch on it.
	/// </summary>
	private enum ButtonType
	{
		TypeSwitchForObject,	// Either changes material of an object or disables the collision detection with a specific Tag
		TypeAnimationPauseSwitch,	// An animation that gets paused when the button is activated
		TypeContinueSwitch,		// An animation that gets played/continued when the button is activated
	}

	private RaycastHit rCInfo;
	private bool areSwitchesInWorld;
	private GameObject activeButtonObject;
	private int activeButtonType;
	
	public float outLineStrength = 0.003f;

	void Awake() {
		areSwitchesInWorld = false;
	}
	
	// Use this for initialization
	void Start () {
		// Determines if there are switches in the world
		GameObject[] goA = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		int nButtons = 0;
		foreach (GameObject go in goA) {
			if(go.CompareTag("Button")) {
				nButtons++;
			}
		}
		if(nButtons > 0) {
			areSwitchesInWorld = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// No need for updating, when there are no switches
		if(areSwitchesInWorld == false) {
			return;
		}

		// Runs only while the shadow is controlled. Switching to the light character leaves
		// activationPossible as it was.
		if(Singleton<Player>.Instance.isMrLight == false) {
			
			// Is any button in range of Shadow?
			if(Physics.Raycast(Singleton<Player>.Instance.drShadow.ShadowModel.transform.position + Singleton<Player>.Instance.drShadow.ShadowModel.transform.up*0.5f, Singleton<Player>.Instance.drShadow.ShadowModel.transform.forward, out rCInfo, 2) == true) {
				
				// Turning straight to another button first clears the previous one (below); the
				// next frame marks the new one.
				if(rCInfo.collider.gameObject.CompareTag("Button") && (!activeButtonObject || activeButtonObject == rCInfo.collider.transform.parent.gameObject)) {
					
					// The Button tag sits on a child collider while the switch components are on
					// its parent, so the collider must have a parent.
					activeButtonObject = rCInfo.collider.transform.parent.gameObject;
					
					// If several switch components are present, the first match in this order
					// wins.
					if(activeButtonObject.GetComponent<SwitchForObject>()) {
						activeButtonType = (int)ButtonType.TypeSwitchForObject;
						activeButtonObject.GetComponent<SwitchForObject>().activationPossible = true;
					} else if(activeButtonObject.GetComponent<AnimationPauseSwitch>()) {
						activeButtonType = (int)ButtonType.TypeAnimationPauseSwitch;
						activeButtonObject.GetComponent<AnimationPauseSwitch>().activationPossible = true;
					} else if(activeButtonObject.GetComponent<ContinueSwitch>()) {
						activeButtonType = (int)ButtonType.TypeContinueSwitch;
						activeButtonObject.GetComponent<ContinueSwitch>().activationPossible = true;
					}
					
				} else {
					// Button not in range of rCInfo, or another button than the marked one
					if(activeButtonObject) {
						// Button Activation not possible
						switch(activeButtonType) {
							case (int)ButtonType.TypeSwitchForObject:
								activeButtonObject.GetComponent<SwitchForObject>().activationPossible = false;
								break;
							case (int)ButtonType.TypeAnimationPauseSwitch:
								activeButtonObject.GetComponent<AnimationPauseSwitch>().activationPossible = false;
								break;
							case (int)ButtonType.TypeContinueSwitch:
								activeButtonObject.GetComponent<ContinueSwitch>().activationPossible = false;
								break;
						}
						activeButtonObject = null;
					}
				}
			} else {
				// Button not in range of rCInfo
				if(activeButtonObject) {
					// Button Activation not possible
					switch(activeButtonType) {
						case (int)ButtonType.TypeSwitchForObject:
							activeButtonObject.GetComponent<SwitchForObject>().activationPossible = false;
							break;
						case (int)ButtonType.TypeAnimationPauseSwitch:
							activeButtonObject.GetComponent<AnimationPauseSwitch>().activationPossible = false;
							break;
						case (int)ButtonType.TypeContinueSwitch:
							activeButtonObject.GetComponent<ContinueSwitch>().activationPossible = false;
							break;
					}
				}
			}
		}
	}
}
