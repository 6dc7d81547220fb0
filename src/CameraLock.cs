using UnityEngine;

/// <summary>
/// While the player is inside, this zone turns on the lock flags it asks for each frame. Flags it
/// does not ask for are left as they are.
/// </summary>
[AddComponentMenu("Game/Camera/CameraLock")] 
public class CameraLock : MonoBehaviour {
	private CharacterCameraSettings settings;
	public bool lockX;
	public bool lockY;

	private bool locked = false;


	private void Awake ()
	{
		settings = Singleton<Game>.Instance.Settings.cameraSettings.characterCamera;
	}

	void OnTriggerEnter ( Collider other  )
	{
		// check if player enters lock area
		if (other.gameObject == Singleton<Player>.Instance.mrLight.gameObject || other.gameObject == Singleton<Player>.Instance.drShadow.gameObject) {
			locked = true;
		}
	}

	void OnTriggerExit ( Collider other  )
	{
		// check if player leaves lock area
		if (other.gameObject == Singleton<Player>.Instance.mrLight.gameObject || other.gameObject == Singleton<Player>.Instance.drShadow.gameObject) {
			// Leaving clears both lock flags, whatever this zone's lockX and lockY are.
			locked = false;
			settings.lockX = false;
			settings.lockY = false;
		}
	}

	private void Update() {
		// if player is in lock area, settings are changed to lock camera w.r.t. position
		if (locked) {
			if (lockX && !settings.lockX) {
				settings.lockX = true;			}
			if (lockY && !settings.lockY) {
				settings.lockY = true;
			}
		}
	}
}
