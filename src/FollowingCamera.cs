/*
 * Each LateUpdate, moves the camera toward whichever character is active, easing x and y
 * separately and blending its offset toward newCameraOffset. Awake registers the static instance
 * and seeds the offset. Start finds the CurrentCharacterPosition object, snaps the camera's x and
 * y to it and caches Mr Light's movement. Each frame that helper object is moved onto the active
 * character and used as the follow point. lockX and lockY freeze an axis at the camera's current
 * value.
 */
using UnityEngine;

public class FollowingCamera : MonoBehaviour
{
	private static FollowingCamera instance = null;
	public static FollowingCamera Instance {
		get {
			// Before Awake has run, this logs and returns null.
			if (instance == null) {
				Debug.Log ("Camera script");
			}
			return instance;
		}
		private set{}
	}
	
	public float followCoefficientX = 0.95f;
	public float followCoefficientY = 0.99f;
	public float playerDirectionOffset = 5.0f;

	private Transform m_transform;
	public GameObject character;
	//toggle which character the camera should follow
	public bool follow;

	private Vector3 currentPosition;
	public Vector3 targetPosition;
	public Vector3 dirVector;
	public bool lockX;
	public bool lockY;
	private Vector3 cameraOffset;
	public Vector3 newCameraOffset;
	public float timeX;

	private GameObject drShadow;
	private GameObject mrLight;
	private GameObject playerGameObject;
	private PlayerControllerMrLight lightMovement;
	
	
	private void Start()
	{
		character = GameObject.Find ( "CurrentCharacterPosition" );
		transform.position = new Vector3( character.transform.position.x,character.transform.position.y,transform.position.z );

		follow = true;
		
		lightMovement = Singleton<Player>.Instance.mrLight.Movement;
		
		if(lightMovement == null) Debug.Log("lightMovement not found"); 
	}

	private void Awake()
	{
		instance = this;

		m_transform = transform;
		// Starting equal to newCameraOffset means there is no blend on the first frame.
		cameraOffset = newCameraOffset;
	}

	public void ResetCameraToPosition( Vector3 position )
	{
		m_transform.position = position + cameraOffset;
	}

	private void LateUpdate()// follow the player
	{

		// Closes a deltaTime*timeX fraction of the gap each frame. A timeX of 0 freezes the
		// offset.
		cameraOffset =  Vector3.Lerp(cameraOffset,newCameraOffset,Time.deltaTime * timeX);
		currentPosition = m_transform.position;
		// z comes straight from the offset and is not added to the character's z.
		targetPosition.z = cameraOffset.z;
		dirVector = Vector3.zero;
		
		if (Singleton<Player>.Instance.isMrLight) {

			dirVector = Singleton<Player>.Instance.mrLight.Transform.forward;
			
			character.transform.position  = Singleton<Player>.Instance.mrLight.Transform.position;
			character.transform.rotation = Singleton<Player>.Instance.mrLight.Transform.rotation;
		}
		else {

			dirVector = Singleton<Player>.Instance.drShadow.transform.forward;
			
			character.transform.position  = Singleton<Player>.Instance.drShadow.Transform.position;
			character.transform.rotation = Singleton<Player>.Instance.drShadow.Transform.rotation;
		}

		// set x-Value of camera to new position or keep the current position when locked
		if(lockX) targetPosition.x = currentPosition.x;
		else{

			// Leads ahead of the character along its facing. For example, x 10, forward x 1 and
			// playerDirectionOffset 5 give 15 plus the offset's x.
			targetPosition.x = character.transform.position.x + dirVector.x * playerDirectionOffset + cameraOffset.x;
		}

		targetPosition.x = Mathf.Lerp(m_transform.position.x,targetPosition.x, followCoefficientX * Time.deltaTime );

		// set y-Value of camera to new position if lockY is off or there's a new highest position or when it's grounded
		if(lockY) targetPosition.y = currentPosition.y;

		else if(character.transform.position.y + cameraOffset.y < currentPosition.y){
			// The camera follows downward at once. It follows upward only while the active
			// character is grounded, so it holds height during a jump.
			targetPosition.y = character.transform.position.y + dirVector.y * playerDirectionOffset + cameraOffset.y;
		}

		else if(!Singleton<Player>.Instance.isMrLight){
			if(Singleton<Player>.Instance.drShadow.Movement.m_isGrounded){
				targetPosition.y = character.transform.position.y + dirVector.y * playerDirectionOffset + cameraOffset.y;
			}
		}
		
		else if(Singleton<Player>.Instance.isMrLight && lightMovement.controller.isGrounded){
			
			targetPosition.y = character.transform.position.y + dirVector.y * playerDirectionOffset + cameraOffset.y;
		}

		targetPosition.y = Mathf.Lerp(m_transform.position.y,targetPosition.y, followCoefficientY * Time.deltaTime );
		m_transform.position = targetPosition;
	}
}
