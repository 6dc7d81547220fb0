/*
 * Builds and drives the player's state machine. Awake creates the FSM so it exists before Start
 * runs; Start fills missing collider and rigidbody references from this object, logs an error for
 * each reference still unassigned, reads player settings from the Game singleton, creates one
 * ScriptableObject instance per state, and configures the FSM with this component and the mrLight
 * idle state. From then on Update and FixedUpdate forward each frame and each physics step to the
 * FSM.
 */
using UnityEngine;

public class PlayerStateManager : MonoBehaviour {
	
	[HideInInspector]
	public IdleStateMrLight idleStateMrLight ;
	[HideInInspector]
	public IdleStateDrShadow idleStateDrShadow ;
	
	[HideInInspector]
	public DyingStateMrLight dyingStateMrLight;
	[HideInInspector]
	public DyingStateDrShadow dyingStateDrShadow;
	[HideInInspector]
	public RespawnStateMrLight respawnStateMrLight;
	[HideInInspector]
	public RespawnStateDrShadow  respawnStateDrShadow;

	/// <summary>
	/// Created in Awake and configured at the end of Start; Unity runs Start before the first
	/// Update, so the forwarding calls below reach a configured machine.
	/// </summary>
	FSM<PlayerStateManager> FSM;
	
	[HideInInspector]
	public FallingStateMrLight fallingStateMrLight;
	[HideInInspector]
	public JumpingStateMrLight jumpingStateMrLight;

	[HideInInspector]
	public RunningStateMrLight runningStateMrLight;

	[HideInInspector]
	public ActivateSwitchStateDrShadow activateSwitchStateDrShadow;
	[HideInInspector]
	public CarryCrateStateDrShadow carryCrateStateDrShadow;
	[HideInInspector]
	public GluingStateDrShadow gluingStateDrShadow;
	[HideInInspector]
	public InAirStateDrShadow inAirStateDrShadow;
	[HideInInspector]
	public WalkingStateDrShadow walkingStateDrShadow;
	
	
	
	
	
	
	
	public Rigidbody characterRigidbody;
	public CapsuleCollider characterCollider;
	public Transform Head;
	public Transform Foot;
	

	
	//player lights
	
	public GameObject mrLight;
	public GameObject drShadow;
	
	
	PlayerSettings playerSettings;
	
	void Awake()
	{
		FSM = new FSM<PlayerStateManager>();
		
	}
	
	
	
	// Use this for initialization
	void Start () {
		
		
		// An Inspector assignment wins; GetComponent is only a fallback, and the second check logs
		// an error when neither source supplied a collider.
		if(characterCollider == null)
		{
			characterCollider = GetComponent<CapsuleCollider>();
		}
		
		if(characterCollider == null)
		{
			Debug.LogError("Player: SphereCollider not assigned");
		}
		
		
		
		
		
		if(characterRigidbody == null)
		{
			characterRigidbody = GetComponent<Rigidbody>();
		}
		
		if(characterRigidbody == null)
		{
			Debug.LogError("Player: Rigidbody not assigned");
		}
		
		
		if(mrLight == null)
		{
			Debug.LogError("mrLight not assigned in Inspector");
		}
		
		if(drShadow == null)
		{
			Debug.LogError("drShadow not assigned in Inspector");
		}
		
		// Needs the Game singleton and its Settings to exist when Start runs, or this line throws
		// before any state is created.
		playerSettings = Singleton<Game>.Instance.Settings.playerSettings;
		
		
		
		// States are ScriptableObjects, so they are made with CreateInstance rather than new; each
		// field holds one instance owned by this player.
		idleStateMrLight = ScriptableObject.CreateInstance<IdleStateMrLight>();
		idleStateDrShadow = ScriptableObject.CreateInstance<IdleStateDrShadow>();
		
		
		dyingStateMrLight = ScriptableObject.CreateInstance<DyingStateMrLight>();
		// The dying and respawn states get Init(this) right after creation; the idle, falling,
		// jumping, running and drShadow moving states are created without it.
		dyingStateMrLight.Init(this);
		dyingStateDrShadow = ScriptableObject.CreateInstance<DyingStateDrShadow>();
		dyingStateDrShadow.Init(this);
		
		respawnStateMrLight  = ScriptableObject.CreateInstance<RespawnStateMrLight>();
		respawnStateMrLight.Init(this);
		respawnStateDrShadow  = ScriptableObject.CreateInstance<RespawnStateDrShadow>();
		respawnStateDrShadow.Init(this);
		
		fallingStateMrLight = ScriptableObject.CreateInstance<FallingStateMrLight>();
		
		
		jumpingStateMrLight = ScriptableObject.CreateInstance<JumpingStateMrLight>();
		
		
		runningStateMrLight = ScriptableObject.CreateInstance<RunningStateMrLight>();
		
		
		activateSwitchStateDrShadow = ScriptableObject.CreateInstance<ActivateSwitchStateDrShadow>();
		carryCrateStateDrShadow = ScriptableObject.CreateInstance<CarryCrateStateDrShadow>();
		gluingStateDrShadow = ScriptableObject.CreateInstance<GluingStateDrShadow>();
		inAirStateDrShadow = ScriptableObject.CreateInstance<InAirStateDrShadow>();
		
		walkingStateDrShadow = ScriptableObject.CreateInstance<WalkingStateDrShadow>();
		
		
		
		// Passes this component and the mrLight idle state to the FSM only after every state field
		// above has been filled.
		FSM.Configure(this, idleStateMrLight);
		
		
	}
	
	
	
	
	
	
	
	// Update is called once per frame
	void Update () 
	{
		
		
		FSM.Update();	
	}
	
	/// <summary>
	/// Physics-rate counterpart of Update, forwarding each fixed step to FSM.FixedUpdate.
	/// </summary>
	public void FixedUpdate()
	{
		FSM.FixedUpdate();
	}
		
}
