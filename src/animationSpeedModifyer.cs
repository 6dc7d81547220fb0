using UnityEngine;

public class animationSpeedModifyer : MonoBehaviour {

	public float speed = 0.5f;
	public string animationName;
	private bool animationWasFound = false;
	private float startSpeed;
	// Use this for initialization
	void Start () {
		// Speed is written again only when it differs from the value last written, for example when
		// it is changed in the inspector.
		startSpeed = speed;
		if (animationName.Length > 0) {
			// Leaves animationWasFound false when no clip has that name, so Update never indexes a
			// missing state.
			foreach (AnimationState state in animation) {
				if (state.name == animationName) {
					animation[animationName].speed = speed;
					animationWasFound = true;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (startSpeed != speed && animationWasFound) {
			animation[animationName].speed = speed;
			startSpeed = speed;
		}
	}
}
