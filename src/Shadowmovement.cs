using UnityEngine;
using System.Collections;

// Require these components when using this script
[AddComponentMenu("Game/Player/DrShadow/Shadowmovement")]
[RequireComponent(typeof(Shadowinput))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]


// this class is for the movement of shadow
public class Shadowmovement : MonoBehaviour
{
    private Shadow shadow;								// reference to the player
	
	//-------------------------------------------------------------------------------
	// Shadow references
	//-------------------------------------------------------------------------------
	[HideInInspector]	public Transform m_Transform;				// reference to shadow transform
	[HideInInspector]	public Rigidbody m_rigidbody;				// reference to shadow rigidbody
	[HideInInspector]	public Vector3 m_moveDirection;				// base vector for movement direction
	private Vector3 m_upVector;									// the global up axis

	[HideInInspector]	public Vector3 m_velocity;					// the velocity of the player
	private Vector3 m_position;									// buffer vector to move shadow on x and z axis only
	private Vector3 m_onlyZ;									// strip global z from shadows forward

	//-------------------------------------------------------------------------------
	// References to shadow scripts
	//-------------------------------------------------------------------------------
	[HideInInspector]	public ShadowGlue m_glueScript;				// reference to the glue script for the normal and time calculation
	[HideInInspector]	public ShadowGrounded m_groundedScript;		// reference to the grounded script

	//-------------------------------------------------------------------------------
	// Bool states
	//-------------------------------------------------------------------------------
	public bool m_glueIsAvailable;										// this is true if shadow is available to glue
	public float TimeGlueIsAvailableAfterDrop;							// the time in seconds after which dropping glue becomes available
	public float TimeSinceInAir;										// the time shadow is not grounded or glued

	public bool m_isGlueing;											// this is true shadow is glued
	public bool m_isGrounded;											// this is true if shadow is grounded
	public bool m_canGround;
	
	//-------------------------------------------------------------------------------
	// Variables for real time manipulation
	//-------------------------------------------------------------------------------
	[HideInInspector]	public float DyingAnimationTimeInSeconds = 1.0f;   // time in seconds the player waits after death to reset
	
	//general
	private float m_groundTime;                 // amount of time shadow is grounded	
	public  float m_groundCoolDown = 2.0f;      // cooldown after shadow is grounded
	
	//movement
	public float Gravity = 10.0f;					// extra gravity while glued	
	public float WalkSpeed = 10.0f;					// the movementspeed while shadow glued
	public float Aircontrol = 0.5f;					// the modifier of aircontrol while shadow falls
	public float FallDownSpeed = 80.0f;				// the maximum speed shadow can fall down
	
	//dashing
	public float dashHorizontalBoost = 10.0f;	// the amount of acceleration given to shadow while dashing horizontally
	public float dashVerticalBoost = 10.0f;		// the amount of acceleration given to shadow while dashing vertically

	//rotation
	public float rotationSmoothingWhenGrounded = 15.0f;	// the rotation speed (i guess per second) when approximating an endpoint for collider alignment
	public float rotationSpeedInAirAcceleration = 2.0f;	// how much the rotation speed changes while shadow falls
	public float rotationSpeedInAirMax = 5.0f;			// the maximum speed shadow rotates while falling with time
	public float rotationSpeedWhileGlueing;				// the rotation speed while glued

	//shadow controlled movables
	public float pushAwayFromMovingPlatformFactor = 200.0f;

	//animation
	[HideInInspector]  public PlayerAnimationShadow playerAnimationDrShadow;	// reference to the animation script

	//-------------------------------------------------------------------------------
	// private references
	//-------------------------------------------------------------------------------
	private GameObject checkPointFollower;
	private Vector3 saveInputDirection;
	private LayerMask movementMask;

	[HideInInspector]	public bool dashAvailable;
	[HideInInspector]	public bool onDeathCalled;					// this is true if the player knows he died so death animation is played only once
	private float timeSinceOnDeathCalled;

	private float rotationSpeedInAir;
	private float deltaAngle = 5.0f;				// angle for calculation of fall rotation speed

	private Vector3   tempVec1;
	private Vector3   tempVec2;
	private Vector3	  glueRotationAxis;
	private Vector3   inAirMovementVector;

	//-------------------------------------------------------------------------------
	// Raycast constraints
	//-------------------------------------------------------------------------------
	private Vector3  castposition;
	private RaycastHit bottomHit;
	private RaycastHit stepHit;
	private RaycastHit frontHit;
	private RaycastHit bottomPlatformHit;
	private bool bottomRaycastHits;
	private bool stepRaycastHits;
	private bool frontRaycastHits;
	public LayerMask ignoredLayers;		// Layermask to filter the collider out the glue should stick at
	private LayerMask raycastMask;

	//-------------------------------------------------------------------------------
	// Crate movement checks
	//-------------------------------------------------------------------------------
	private CarryCrate carryCrate;
	private GameObject playerObject;
	private Player playerScript;
	private Quaternion tempQuaternion;

	//-------------------------------------------------------------------------------
	// Shadow sticking to platforms movement
	//-------------------------------------------------------------------------------
	[HideInInspector]
		public bool isOnMovingPlatform;
	[HideInInspector]	
		public Vector3 activePlatformSpeed;
	private Vector3 activePlatformLastPosition;
	[HideInInspector]
		public int activePlatformInstanceID;
	
	private Transform originalParent;		// the parent shadow was born with to reset later on

	private Quaternion activePlatformRotationSpeed;		//calculate platform rotation speed for rotation with platform
	private Quaternion activePlatformLastRotation;

	//-------------------------------------------------------------------------------
	// private shadow script components and methods
	//-------------------------------------------------------------------------------

	void Awake()
	{
		// The inspector mask is inverted once here, so it holds every layer except those ticked;
		// calling Awake again would flip it back.
		ignoredLayers = ~ignoredLayers;

		movementMask = ((1 << LayerMask.NameToLayer("Env"))                  |
				             (1 << (LayerMask.NameToLayer("Ignore Lightcasts"))));
		
		LayerMask ignoredRaycastMasks = (1 << LayerMask.NameToLayer("Ignore Raycast"));
		LayerMask ignoredRaycastMasks2 = (1 << LayerMask.NameToLayer("crate"));
		
		// Every layer except "Ignore Raycast" and "crate".
		raycastMask = ~(ignoredRaycastMasks | ignoredRaycastMasks2);
		saveInputDirection = Vector3.zero;

		shadow = GetComponent<Shadow>();
		m_onlyZ = m_position = Vector3.zero;
		m_Transform = transform;
		m_rigidbody = rigidbody;
		m_glueIsAvailable = false;
		m_upVector = Vector3.up;
		m_isGrounded = m_isGlueing = false;

		// glue script, created if missing
		m_glueScript = GetComponentInChildren<ShadowGlue>();
		if (m_glueScript == null)
		{
			Debug.LogWarning("Shadowmovement.cs::Awake:Shadowmovement needs a GlueScript");
			GameObject glueObject = new GameObject("Glue");
			SphereCollider glueCollider = glueObject.AddComponent<SphereCollider>();
			glueCollider.center = new Vector3(0.0f, 1.3f, 0.0f);
			glueCollider.radius = 2.0f;
			glueCollider.isTrigger = true;
			m_glueScript = glueObject.AddComponent<ShadowGlue>();
			glueObject.transform.position = m_Transform.position;
			glueObject.transform.parent = m_Transform;
		}

		// grounded script, created if missing
		m_groundedScript = GetComponentInChildren<ShadowGrounded>();
		if (m_groundedScript == null)
		{
			Debug.LogWarning("Shadowmovement.cs::Awake:Shadowmovement needs a GroundedScript");
			GameObject groundedObject = new GameObject("Grounded");
			SphereCollider groundedCollider = groundedObject.AddComponent<SphereCollider>();
			groundedCollider.isTrigger = true;
			m_groundedScript = groundedObject.AddComponent<ShadowGrounded>();
			groundedObject.transform.position = m_Transform.position;
			groundedObject.transform.parent = m_Transform;
		}

		// Needs a parent transform; the animation script is searched among the parent's children,
		// not this object's.
		playerAnimationDrShadow = m_Transform.parent.GetComponentInChildren<PlayerAnimationShadow>();
		carryCrate = Singleton<Player>.Instance.transform.GetComponent<CarryCrate>();
		// Kept so resetActivePlatform can undo the reparenting done when standing on a
		// "parentAbleObject".
		originalParent = m_Transform.parent;
	}


	void Start() 
	{
		timeSinceOnDeathCalled = 0.0f;
		onDeathCalled = false;
	}


	
	// reset function (used to switch back from this character)
	public void Reset()
	{
		// Euler of (0,1,0) is a one-degree turn about y, not the identity rotation.
		m_Transform.rotation = Quaternion.Euler(Vector3.up);
		Transform playerTransform = Singleton<Player>.Instance.playerTransform;

		// Shadow and the player object are both moved to the same spawn point so the switch back
		// starts them together.
		Vector3 spawnPosition = Singleton<Player>.Instance.currentCheckpoint.SpawnPosition;

		m_Transform.position = spawnPosition;
		playerTransform.position = spawnPosition;

		m_rigidbody.velocity = Vector3.zero;
		
		m_isGrounded = false;
		resetActivePlatform();

		timeSinceOnDeathCalled = 0.0f;
				
		//Stop Emitter
		Singleton<Player>.Instance.drShadow.particleEmitterDrShadowA.emit = false;
		Singleton<Player>.Instance.drShadow.particleEmitterDrShadowA.ClearParticles();
				
		//Reset Shader
		Singleton<Player>.Instance.drShadow.shadowRoboMaterialArms.SetFloat("_AlphaThreshold", 0);
		Singleton<Player>.Instance.drShadow.shadowRoboMaterialLegs.SetFloat("_AlphaThreshold", 0);
		Singleton<Player>.Instance.drShadow.shadowRoboMaterialBody.SetFloat("_AlphaThreshold", 0);
		Singleton<Player>.Instance.drShadow.shadowShadowMaterial.SetFloat("_AlphaThreshold", 0);

		//reset inputs and states
		onDeathCalled = false;
		shadow.Input.canControl = true;
		dashAvailable = false;

		Singleton<Player>.Instance.drShadow.ShadowModel.transform.rotation = m_Transform.rotation;
		Singleton<Player>.Instance.drShadow.ShadowModel.transform.position = m_Transform.position;

		playerAnimationDrShadow.playRespawnAnimation();

		// -1 makes the next platform hit register as a new platform in calculatePlatformSpeed.
		activePlatformInstanceID = -1;
		
	}

	public void resetGlue(){
		activePlatformInstanceID = -1;
		m_glueIsAvailable = true;
	}
	
	public void OnDeath(){

		// Guards against replaying the death animation and dropping the crate again while the
		// reset timer runs.
		if(onDeathCalled)
			return;

		// The animation's length becomes the delay before UpdateTimeSinceOnDeathCalledAndCallReset
		// triggers the reset.
		DyingAnimationTimeInSeconds = playerAnimationDrShadow.playDeathAnimation();

		onDeathCalled = true;

		shadow.Input.canControl = false;

		carryCrate.tryToDropCrate();
		
		
	}
	
	private void UpdateTimeSinceOnDeathCalledAndCallReset(){
		
		timeSinceOnDeathCalled += Time.deltaTime;
		
		// Keeps calling tryToSwitchAndReset every frame once the time is reached, until Reset
		// clears onDeathCalled.
		if(timeSinceOnDeathCalled >= DyingAnimationTimeInSeconds)
			Singleton<Player>.Instance.tryToSwitchAndReset();
	}

	public void tryToDash(){
		
		if(!dashAvailable) return;
		
		// VelocityChange ignores mass, so the boost is added straight to the velocity; x follows
		// facing, z stays 0.
		rigidbody.AddForce (m_Transform.forward.x * dashHorizontalBoost, dashVerticalBoost, 0, ForceMode.VelocityChange);
		
		playerAnimationDrShadow.Dash();
		
	}

	IEnumerator setGlueAvailableAfterX(float waitTime) {
		
		yield return new WaitForSeconds(waitTime);
		
		m_glueIsAvailable = true;
	}

	private void applyPushAwayImpuseWhenDidDrop(){
		// Pushes only when a platform was being tracked and it moves within 45 degrees of the
		// current up vector, i.e. roughly away from the surface.
		if(activePlatformLastPosition != Vector3.zero && Vector3.Angle(m_upVector.normalized, activePlatformSpeed.normalized) < 45){
			// Platform speed is a per-frame displacement, so the impulse scales with frame time;
			// e.g. 0.02 units per frame times 200 gives 4.
			m_rigidbody.AddForce(activePlatformSpeed * pushAwayFromMovingPlatformFactor, ForceMode.Impulse);
		}
	}

	void Update() 
	{
		// The ray origin sits one unit above the feet along local up so ground below can still be
		// found when slightly sunk in.
		castposition = m_Transform.position + m_Transform.up;
		
		if(onDeathCalled){
			UpdateTimeSinceOnDeathCalledAndCallReset();
		}

		updateTimeSinceInAir();
		// Once the shadow has been airborne longer than the drop delay, gluing is allowed again.
		if (TimeSinceInAir > TimeGlueIsAvailableAfterDrop && !m_isGlueing){
			m_glueIsAvailable = true;
		}

		//drop glue
		if (shadow.Input.dropButton && ((Vector3.Angle (m_upVector, Vector3.up) > 89f)))
		{
			playerAnimationDrShadow.DidDrop(1);
			m_isGrounded = false;
			m_isGlueing = false;
			glueRotationAxis = Vector3.zero;
			applyPushAwayImpuseWhenDidDrop();
		}


		//normal movement
		if(!Singleton<Game>.Instance.isPaused)
		m_moveDirection =  Vector3.Project(shadow.Input.leftAnalog, m_Transform.forward);

		// The projected input points against facing, so the character turns round; skipped while
		// carrying a crate so it can back up.
		if((m_Transform.forward + m_moveDirection).magnitude < m_Transform.forward.magnitude && !carryCrate.shadowIsCarryingACrate){
			m_Transform.rotation = Quaternion.LookRotation(-m_Transform.forward, m_Transform.up);
		}
		
		if (m_isGrounded)
		{
			m_isGlueing = false;
			glueRotationAxis = Vector3.zero;
			m_glueIsAvailable = false;
			rotationSpeedInAir = 0.0f;


			GroundMoving();
		} 
		else
		{
			resetActivePlatform();

			// Rotation speed in the air ramps up by the acceleration per second, may end just
			// above the max, and restarts at 0 on landing.
			if(rotationSpeedInAir < rotationSpeedInAirMax){
				rotationSpeedInAir += rotationSpeedInAirAcceleration * Time.deltaTime;
			}
		}
		
	
		if (m_isGlueing && !m_isGrounded)
		{
			m_upVector = m_glueScript.GetUpVector();
		}
		
		
		if (!m_isGlueing && !m_isGrounded)                         // is shadow falling?
		{
			m_upVector = Vector3.up;
			// Short one-unit probe straight down in world space to snap onto floors while falling.
			bool downRayCastHit = Physics.Raycast(m_Transform.position, -Vector3.up, out bottomHit, 1.0f, movementMask);
			
			Debug.DrawRay(m_Transform.position * 0.5f, -Vector3.up, Color.gray);
			
			// Triggers and moveable obstacles are not landed on.
			if (downRayCastHit && !bottomHit.collider.isTrigger && !bottomHit.collider.gameObject.CompareTag("MoveableObstacles"))
			{
				m_Transform.position = bottomHit.point;
				resetActivePlatform();
				playerAnimationDrShadow.DidLand(true);
				m_isGrounded = true;
			}
		}
		
		
		Singleton<Player>.Instance.drShadow.ShadowModel.transform.position = m_Transform.position; 
		Singleton<Player>.Instance.drShadow.ShadowModel.transform.rotation = m_Transform.rotation; 
	}

	private void updateTimeSinceInAir(){
		if(!m_isGrounded){
			TimeSinceInAir += Time.deltaTime;
		}else{
			TimeSinceInAir = 0;
		}

	}

	private void GroundMoving()
	{
		// cast ray to get the surface normal under the player
		bottomRaycastHits = Physics.Raycast(castposition, -m_Transform.up, out bottomHit, 2.0f,  movementMask);
		Debug.DrawRay (castposition, - m_Transform.up * 2.0f, Color.white);
		
		// If the centre ray misses, two side rays 0.3 units left and right are tried so edges
		// still count as ground.
		if(!bottomRaycastHits){
			bottomRaycastHits = Physics.Raycast(castposition + Vector3.right * 0.3f, -m_Transform.up, out bottomHit, 2.0f,  movementMask);
			Debug.DrawRay (castposition + Vector3.right * 0.3f, - m_Transform.up * 2.0f, Color.red);
		}
		
		if(!bottomRaycastHits){
			bottomRaycastHits = Physics.Raycast(castposition + Vector3.right * -0.3f, -m_Transform.up, out bottomHit, 2.0f,  movementMask);
			Debug.DrawRay (castposition + Vector3.right * -0.3f, - m_Transform.up * 2.0f, Color.red);
		}
	
		if(!carryCrate.shadowIsCarryingACrate){
			//cast ray for upswinging walls
			stepRaycastHits = Physics.Raycast(castposition + m_Transform.forward * WalkSpeed * Time.deltaTime, -m_Transform.up, out stepHit, 2.0f,  movementMask);
			//cast front ray to check if should start climb up
			Debug.DrawRay (castposition + m_Transform.forward * 0.1f, -m_Transform.up * 2, Color.yellow);
		}else{
			// When carrying a crate the step ray is cast in the direction of input along x, which
			// may be behind the facing; facing off the x axis it is not cast and counts as a miss.
			stepRaycastHits = false;
			if(m_Transform.forward.x >= 0.9f){
				if(m_moveDirection.x > 0.1f){
					stepRaycastHits = Physics.Raycast(castposition + m_Transform.forward * WalkSpeed * Time.deltaTime, -m_Transform.up, out stepHit, 2.0f,  movementMask);
					//cast front ray to check if should start climb up
					Debug.DrawRay (castposition + m_Transform.forward * 0.1f, -m_Transform.up * 2, Color.yellow);
				}else if(m_moveDirection.x < 0.1f){
					stepRaycastHits = Physics.Raycast(castposition + m_Transform.forward * -WalkSpeed * Time.deltaTime, -m_Transform.up, out stepHit, 2.0f,  movementMask);
					//cast front ray to check if should start climb up
					Debug.DrawRay (castposition + m_Transform.forward * -0.1f, -m_Transform.up * 2, Color.yellow);
				}
			}else if (Singleton<Player>.Instance.drShadow.Movement.m_Transform.forward.x <= -0.9f){
				if(m_moveDirection.x > 0.1f){
					stepRaycastHits = Physics.Raycast(castposition + m_Transform.forward * -WalkSpeed * Time.deltaTime, -m_Transform.up, out stepHit, 2.0f,  movementMask);
					//cast front ray to check if should start climb up
					Debug.DrawRay (castposition + m_Transform.forward * -0.1f, -m_Transform.up * 2, Color.yellow);
				}else if(m_moveDirection.x < 0.1f){
					stepRaycastHits = Physics.Raycast(castposition + m_Transform.forward * WalkSpeed * Time.deltaTime, -m_Transform.up, out stepHit, 2.0f,  movementMask);
					//cast front ray to check if should start climb up
					Debug.DrawRay (castposition + m_Transform.forward * 0.1f, -m_Transform.up * 2, Color.yellow);
				}
			}

		}
		

		if (!bottomRaycastHits)					// player is not grounded, he is falling...
		{
			m_isGrounded = false;
			return;
		}

		if(bottomHit.collider.isTrigger){
			
			m_isGrounded = false;

			return;
		}
		
		// While grounded the rigidbody's velocity is cleared every frame; movement comes only from
		// the position changes below.
		m_rigidbody.velocity = Vector3.zero;	// remove changes of physics
		m_upVector = bottomHit.normal;
		
		if (stepRaycastHits)							// shadow is grounded or falls down from something shadow glued to
		{
			// Summing the two normals gives an up vector between the current and the upcoming
			// surface for smoother turns.
			m_upVector +=  stepHit.normal;
		}
		
	
		// climb or sink up walls extra bottom here, walk is 10
		if(m_moveDirection.magnitude > 0.1f){
			
			//source for normalization http://forum.unity3d.com/threads/calculating-normal-deflection-angle-from-raycast.62731/
			
			//new castposition a bit higher for raycasting forward
			castposition = m_Transform.position + m_Transform.up * 0.2f;
			
			Debug.DrawRay (castposition, m_Transform.forward * 1.5f, Color.magenta);
			
			//check if shadow is blocked in front
			frontRaycastHits = Physics.Raycast(castposition, m_Transform.forward, out frontHit, 1.5f,  movementMask);
			
			if(frontRaycastHits){
				if(frontHit.collider.isTrigger || frontHit.collider.gameObject.CompareTag("MoveableObstacles")){
					frontRaycastHits = false;
				}
			}
			
			if (frontRaycastHits)							// shadow is blocked in front
			{
				//rotate upVector to let shadow sink into the wall
				
				m_upVector = Quaternion.AngleAxis(-30, m_Transform.right) * m_Transform.up;
				
				//vector beteween shadows current position and the position where the second upswingwall raycast hits
				Vector3 offsetVec = stepHit.point - m_Transform.position;
				//change shadows position by this amount, only if that raycast hit this frame
				if (stepRaycastHits)
					m_Transform.position += offsetVec;
				
			}
			else if(!stepRaycastHits)						// shadow has no ground under his feet
			{
				m_upVector = Quaternion.AngleAxis(30, m_Transform.right) * m_Transform.up;
			}
			else if (stepHit.collider.isTrigger)
			{
				m_upVector = Quaternion.AngleAxis(30, m_Transform.right) * m_Transform.up;
			}
			else if (stepHit.distance > 1.5f)		// player walks down a wall and has to rotate back
			{
				m_upVector = Quaternion.AngleAxis(30, m_Transform.right) * m_Transform.up;	
			}
			else									// the shadow is walsking up a wall
			{	
				// A close step hit means the surface rises ahead.
				if (stepHit.distance < 0.95f)		// if shadow walks up edge, shadow has to sink in it
				{
					m_upVector = Quaternion.AngleAxis(-30, m_Transform.right) * m_Transform.up;
				}
				
				//same here vector beteween shadows current position and the position where the second upswingwall raycast hits
				Vector3 offsetVec = stepHit.point - m_Transform.position;
				//change shadows position by this amount
				m_Transform.position += offsetVec;
				
			}
		}

		// castposition may have been lowered to 0.2 units above the feet by the walking branch
		// above.
		bottomRaycastHits = Physics.Raycast(castposition, -m_Transform.up, out bottomPlatformHit, 2.0f,  movementMask);
		if(bottomRaycastHits){
			if (!bottomPlatformHit.collider.isTrigger){
				isOnMovingPlatform = true;
				// The tag is tested on the ground ray's collider, but the parent is taken from the
				// platform ray's hit.
				if(bottomHit.collider.gameObject.CompareTag("parentAbleObject")){
					m_Transform.parent = bottomPlatformHit.transform.parent;
				}else{			
					calculatePlatformSpeed();	
					// Adds the platform's displacement since last frame so the character rides
					// along.
					m_Transform.position += activePlatformSpeed;
				}
			}else{
				resetActivePlatform();
			}
		}else{
			resetActivePlatform();
		}

	}



	private void calculatePlatformSpeed(){
		//if shadow is new on moving platform set its new platform(different id) set lastPosition to current position
		if(bottomPlatformHit.collider.GetInstanceID() != activePlatformInstanceID){
			activePlatformInstanceID = bottomPlatformHit.collider.GetInstanceID();
			activePlatformLastPosition = bottomPlatformHit.transform.position;
		}


		// if shadow was just glued to the moving platform make last pos to current pos
		if(activePlatformLastPosition == Vector3.zero){
			activePlatformLastPosition = bottomPlatformHit.transform.position;
		}

		// calculate the speed of the platform for the next frame
		activePlatformSpeed = bottomPlatformHit.transform.position - activePlatformLastPosition;
		activePlatformLastPosition = bottomPlatformHit.transform.position;
	}

	public void resetActivePlatform(){
		if(m_Transform.parent != originalParent){
			m_Transform.parent = originalParent;
		}
		isOnMovingPlatform = false;
		// Sets the "not tracking" marker used by calculatePlatformSpeed and
		// applyPushAwayImpuseWhenDidDrop.
		activePlatformLastPosition = Vector3.zero;
	}
	
	void FixedUpdate()
	{


		//get shadows forward but with z = 0 for 3D calculation
		m_onlyZ.z = m_Transform.right.z;
		// Keeps a non-zero vector for the cross product below.
		if (m_onlyZ.z == 0) {
						m_onlyZ = Vector3.forward;
		}
		// Rebuilds the rotation so forward stays in the XY plane and keeps the current up.
		m_Transform.rotation = Quaternion.LookRotation (Vector3.Cross(m_onlyZ, m_Transform.up), m_Transform.up);
		
		Vector3 counterScale = m_Transform.lossyScale;
				// Divides out the parent scale so world scale stays what local scale was; e.g.
				// parent scale 2 and local 1 gives local 0.5. A zero world scale divides by zero.
				counterScale.x = m_Transform.localScale.x / counterScale.x;
				counterScale.y = m_Transform.localScale.y / counterScale.y;
				counterScale.z = m_Transform.localScale.z / counterScale.z;
				
		m_Transform.localScale = counterScale;

		//reset z
		m_position.x = m_Transform.position.x;
		m_position.y = m_Transform.position.y;
		
		m_Transform.position = m_position;

		tempQuaternion = Quaternion.LookRotation (Vector3.Cross(m_Transform.right, m_upVector), m_upVector);
		bool rotatingWhileInAirAndGlued = false;
		
		if(m_isGrounded){

				tempQuaternion = Quaternion.Lerp (m_Transform.rotation, tempQuaternion,
				                                  rotationSmoothingWhenGrounded * Time.deltaTime);
				m_rigidbody.MoveRotation(tempQuaternion);

		}else if (m_isGlueing){
			// rotate around a calculated desired rotation axis
			if(Vector3.Angle (m_upVector, m_Transform.up) > deltaAngle){
				rotatingWhileInAirAndGlued = true;
				
				tempVec1 = Vector3.Cross(m_upVector, Vector3.forward);
				tempVec2 = Vector3.Project(m_Transform.up, tempVec1);
				
				
				// rotate around y
				if((tempVec1 + tempVec2).magnitude > tempVec1.magnitude) {
					m_Transform.RotateAround(collider.bounds.center, Vector3.forward, rotationSpeedWhileGlueing * Time.deltaTime);
				}
				// rotate around -y
				else if((tempVec1 + tempVec2).magnitude < tempVec1.magnitude){
					m_Transform.RotateAround(collider.bounds.center, Vector3.forward, -rotationSpeedWhileGlueing * Time.deltaTime);
				}else{
					//axis : plane floor 
					// = desired plane floor
					if(glueRotationAxis == Vector3.zero){
							if(m_Transform.forward.x > 0){
							glueRotationAxis = m_Transform.right;
						}else if(m_Transform.forward.x <= 0){
							glueRotationAxis = -m_Transform.right;
						}
					}
					
					m_Transform.RotateAround(collider.bounds.center, glueRotationAxis, rotationSpeedWhileGlueing * Time.deltaTime);
					

				}
			}
		}else{
			
			tempQuaternion = Quaternion.Lerp (m_Transform.rotation, tempQuaternion,
			                                  rotationSpeedInAir * Time.deltaTime);
			m_rigidbody.MoveRotation(tempQuaternion);
		}

		if(m_isGrounded){
			return;
		}else if(m_isGlueing){
			if(rotatingWhileInAirAndGlued){
				// Weaker pull towards the surface while still turning, ten times stronger once
				// aligned.
				m_rigidbody.AddForce(-m_upVector * Gravity);
			}else{
				m_rigidbody.AddForce(-m_upVector * Gravity * 10f);
			}
		}else{
			
			// Falling force plus reduced input steering, scaled by frame time.
			inAirMovementVector = -Vector3.up * FallDownSpeed + m_moveDirection * Aircontrol;

			inAirMovementVector *= Time.deltaTime;

			m_rigidbody.AddForce(inAirMovementVector);
		}
		
	}
	
}
