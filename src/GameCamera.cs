using UnityEngine;

[RequireComponent(typeof(Camera))] // camera should always have this component
[AddComponentMenu("Game/Camera/GameCamera")] 
public class GameCamera : Singleton<GameCamera> {

	private Camera camera; 

	private Transform _camTransform;
	public Transform CamTransform
	{
		get
		{
			// cameraObject must be assigned before CamTransform is first read.
			_camTransform = _camTransform ?? cameraObject.transform;

			return _camTransform;
		}
	}
	public GameObject cameraObject;
	public float shiftLimit;
	public int moveSpeed;

	private CameraSettings settings;
	public Transform Transform;
	public Transform cameraTarget;
	[HideInInspector]
	public CameraStateStatic camStateStatic;
	[HideInInspector]
	public CameraStateCharacter camStateCharacter;
	[HideInInspector]
	public CameraStateTarget camStateTarget;

	[HideInInspector]
	public Vector3 cameraOffset;
	[HideInInspector]
	public float timespanOfCameraOffsetChange;

	public bool yLock = false; //are used for the CameraState static (received by cameraLockXZ trigger)
	public bool xLock = false; //used when cameraState is static to calc the followCoefficientX&Y of cameraState character
	private float yLockValue = 0;
	private float xLockValue = 0;
	private float _shakeAmplitude;
	private float _shakeFade;
	private float _shakeT;

	private FSM<GameCamera> FSM; //reference to generic FSM

	public float height; //used to set newCameraOffsetValue and lerp to it

	public float xDisplacement;
	public float zDisplacement;

	public Vector2 border;

	//offsetValue given to CharacterCameraState to lerp to
	public Vector3 newCameraOffset {
		get;
		private set;
	}
	// Called when assets are loaded
	private void Awake()
	{
		// Registered in Awake so other components can already reach the instance in their Start.
		Singleton<GameCamera>.Instance = this; 
		// Initialize Vars
		Transform = transform; //camera rig
		camera = GetComponent<Camera>();
		
		FSM = new FSM<GameCamera>();
	}

	// Called after OnEnable
	private void Start()
	{
		settings = Singleton<Game>.Instance.Settings.cameraSettings;

		// Only the character state gets Init with this camera. The static and target states are
		// created without it.
		camStateCharacter = ScriptableObject.CreateInstance<CameraStateCharacter> ();
		camStateCharacter.Init ( this );
		camStateStatic = ScriptableObject.CreateInstance<CameraStateStatic> ();
		camStateTarget = ScriptableObject.CreateInstance<CameraStateTarget> ();

		//configure AI
		if ( settings.startState == GlobalNames.CamState.Character )
		{
			FSM.Configure ( this, camStateCharacter );	

		}
		// The checks are independent. If startState matches none of them, the FSM is not
		// configured here.
		if (settings.startState == GlobalNames.CamState.Static) {
			FSM.Configure (this, camStateStatic);
		}
		if( settings.startState == GlobalNames.CamState.Target )
		{
			FSM.Configure ( this, camStateTarget );	
		}

		// Both offsets start equal, so no easing happens at scene start.
		cameraOffset = newCameraOffset = settings.cameraOffset; //cameraOffset is the offset that has to be lerped to
		//and the current cameraOffset

		// Enter waits until Start, by which time every object's Awake has run.
		FSM.CurrentState.Enter(this);
	}

	void Update()
	{
		FSM.Update();
	}

	void FixedUpdate()
	{
		FSM.FixedUpdate();
	}
	//listen to the event of changingStates
	//listen to events so you can change cameraStates 
	private void OnEnable()
	{
		// Each AddListener has a matching RemoveListener in OnDisable with the same handler.
		Messenger<Transform>.AddListener( GlobalNames.Event.CAMERASTATE_TO_TARGET, ChangeToTargetState );
		Messenger.AddListener(GlobalNames.Event.CAMERASTATE_TO_CHARACTER, ChangeToCharacterState );
		Messenger.AddListener(GlobalNames.Event.CAMERASTATE_TO_STATIC, ChangeToStaticState );
	}

	// Called when gameobject turns inactive or component gets removed
	private void OnDisable()
	{
		Messenger<Transform>.RemoveListener( GlobalNames.Event.CAMERASTATE_TO_TARGET, ChangeToTargetState );
		Messenger.RemoveListener(GlobalNames.Event.CAMERASTATE_TO_CHARACTER, ChangeToCharacterState );
		Messenger.RemoveListener(GlobalNames.Event.CAMERASTATE_TO_STATIC, ChangeToStaticState );
	}

	public void ResetCameraToPosition( Vector3 position )
	{
		Transform.position = position;
	}

	public void changeOffset( Vector3 offset )
	{
		//the current cameraOffset of characterCameraState has to be lerped to newCameraOffset 
		newCameraOffset = offset;
	}
	

	public void changeOffsetAtSpawn(){
		//rayCast to check if spawn is inside a trigger with different offset
		LayerMask mask = 1 << LayerMask.NameToLayer ("Ignore Raycast"); // collides only with the ignore raycast layer
		// Looks within 1 unit of the player. The first CameraModifier found wins, and the
		// activeModifier count is not changed.
		Collider[] cols = Physics.OverlapSphere (Singleton<Player>.Instance.playerTransform.position,1f, mask);
		foreach( Collider col in cols )
		{
			CameraModifier modifier = col.GetComponent<CameraModifier>();
			if( modifier != null )
			{
				modifier.changeOffset();
			// Jumps straight to the new offset so there is no easing right after spawning.
			cameraOffset = newCameraOffset;
				return;
			}
		}
		return;
	}

	public void LateUpdate()
	{
		FSM.LateUpdate();

		if (_shakeT > 0) 
		{
			// _shakeT falls from 1 to 0 over duration seconds. For example, duration 0.5 gives a
			// fade of 2 per second.
			_shakeT = Mathf.Max(_shakeT - _shakeFade * Time.deltaTime, 0.0f);
			var s = (1.0f - _shakeT) * 0.5f;
			// s runs from 0 to 0.5 as the shake fades, so d = 1 - sin(s) drops from 1 to about
			// 0.52. The shake ends at roughly half amplitude.
			var d = 1.0f - Mathf.Sin (s);
			
			// Applied after FSM.LateUpdate, so the random offset lands on the position the state
			// set this frame.
			transform.position += Random.insideUnitSphere * _shakeAmplitude * d;
		}



	}
	public void Shake(float amplitude, float duration){
		_shakeAmplitude = amplitude;
		// A duration of 0 gives an infinite fade, so the shake lasts one frame.
		_shakeFade = 1.0f / duration;
		_shakeT = 1.0f;
	}

	public GlobalNames.CamState GetState()
	{
		if( FSM.CurrentState == camStateCharacter )
		{
			return GlobalNames.CamState.Character;
		}
		else if( FSM.CurrentState == camStateStatic )
		{
			return GlobalNames.CamState.Static;
		}
		else if( FSM.CurrentState == camStateTarget )
		{
			return GlobalNames.CamState.Target;
		}
		else
		{
			// Having no state is repaired here by switching to the character state.
			Debug.LogWarning ( "Camera had no State -> go to character state" );
			FSM.ChangeState( camStateCharacter );
			return GlobalNames.CamState.Character;	
		}
	}

	public bool ChangeState( GlobalNames.CamState state )
	{
		if( state == GlobalNames.CamState.Character )
		{
			return FSM.ChangeState( camStateCharacter );
		}
		else if( state == GlobalNames.CamState.Static )
		{
			return FSM.ChangeState( camStateStatic );
		}
		else if( state == GlobalNames.CamState.Target )
		{
			return FSM.ChangeState( camStateTarget );
		}
		else
		{
			// An unknown state changes nothing and reports false.
			return false;
		}
	}

	private void ChangeToTargetState( Transform target )
	{
		cameraTarget = target;
		FSM.ChangeState( camStateTarget );
	}

	private void ChangeToStaticState( Transform target )
	{
		cameraTarget = target;
		FSM.ChangeState( camStateStatic );
	}
	
	private void ChangeToStaticState()
	{
		FSM.ChangeState( camStateStatic );
	}

	private void ChangeToCharacterState()
	{
		FSM.ChangeState( camStateCharacter );
	}

	public void SwitchState(State<GameCamera> state)
	{
		// State objects are ScriptableObject instances, so their fields keep values between uses.
		FSM.ChangeState(state);
	}
}
