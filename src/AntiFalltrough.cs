using UnityEngine;

/// <summary>
/// Prevent player falling through a platform due to skin width issues
/// </summary>

public class AntiFalltrough : MonoBehaviour
{
	public float verticalOffset = 0.25f;
	/// <summary>
	/// When this is set, the player's height is pinned to the platform top plus the offset every
	/// frame.
	/// </summary>
	public bool achtungNichtInL3PreventVerticalFallthrough = false;
	
	// To use with Mr.Light, because there you would have an player object set as child if you where on a platform :)
	private Data mrLightData;
	
	public struct Data
	{
		public CharacterController characterController;
		public Transform CharTransform;
		public float yOffsetOFChar;
	
		public Data(CharacterController ctrl, Transform t, float yOffset)
		{
			this.characterController = ctrl;
			this.CharTransform = t;
			this.yOffsetOFChar = yOffset;
		}
	}
	
	bool mrLightIsOnPlatform = false;
	
	Vector3 lastPosition = new Vector3 (0,0,0);
	Vector3 currentPosition = new Vector3 (0,0,0);
	Vector3 platformSpeed = new Vector3 (0,0,0);
	
	/// <summary>
	/// Works only while Mr. Light is the active character, and only for colliders that have a
	/// CharacterController.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		// does not work for Shadow right now
		if (!Singleton<Player>.Instance.isMrLight)
			return;
		
		// try to get a CharacterController
		CharacterController controllerScript = other.GetComponent(typeof(CharacterController)) as CharacterController;
			
		// Player objects with a CharacterController will trigger this
		if (controllerScript == null)
		{
			return;
		}
			
		Transform charTransform = other.transform;
			
		// offset describes the distance from the center of mass of the character to the lowest point, plus the vertical offset
		float yOffset = controllerScript.height / 2.0f - controllerScript.center.y + verticalOffset;
		
		// store some data into mrLightData - will be used to preserve player vertical position
		mrLightData = new Data(controllerScript, charTransform, yOffset);
		
		mrLightIsOnPlatform = true;	
	}
	
	void OnTriggerExit (Collider other)
	{
		// Only the character that stepped on clears the flag.
		if (other.transform == mrLightData.CharTransform)
			mrLightIsOnPlatform = false;
	}
	
	void Start()
	{
		lastPosition = transform.position;
		mrLightIsOnPlatform = false;	
	}
	
	void Update()
	{
		currentPosition = transform.position;
		
		// ABSOLUTLY NECESSARY !!! because an infinite stuttering would result..??
		float yCurrentPosition = currentPosition.y;
		
		// Platform Speed - used to move the platforms with the same speed
		platformSpeed = currentPosition - lastPosition;
		
		// Special Case: Platform is moving down.. To prevent the player falling through a moving down platform, stop vertical moving. Use this only if you don't have any moving down platforms in your level!
		float yPlatformSpeed = platformSpeed.y;
		
		// vertical movement is not needed
		platformSpeed.y = 0;	
		
		// Preparation for the next update
		lastPosition = currentPosition;
		
		// Is the player standing on a platform?
		if (mrLightIsOnPlatform)
		{
			// get the player's velocity
			float playerVelocity = mrLightData.characterController.velocity.y;
			
			// prevent player falling through platform
			if (playerVelocity <= 0 || playerVelocity <= yPlatformSpeed)
			{
				// get the player's position
				Vector3 playerPos = mrLightData.CharTransform.position;

				// fix the player's vertial position
				if (achtungNichtInL3PreventVerticalFallthrough)
					playerPos.y = yCurrentPosition + mrLightData.yOffsetOFChar;
									     
				// fix the player's horizontal position
				playerPos += platformSpeed;
				
				// update player's position
				mrLightData.CharTransform.position = playerPos;

			}			
		}	
	}
}
