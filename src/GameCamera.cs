using UnityEngine;

[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour
{

    #region Fields
    private Transform _myTransform;
    public Transform Transform
    {
        get
        {
            // The transform is cached on first access.
            _myTransform = _myTransform ?? transform;

            return _myTransform;
        }
    }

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

    [HideInInspector]
    public Vector3 cameraOffset = Vector3.zero;
    [HideInInspector] 
    public Vector3 newCameraOffset = Vector3.zero;
    [HideInInspector]
    public float timespanOfCameraOffsetChange = 0f;
    [HideInInspector] 
    public Transform cameraTarget;

    private FSM<GameCamera> stateMachine;

    #endregion

    #region Unity Behavior

    void Awake()
    {
        stateMachine = new FSM<GameCamera>();

        // The Game instance must already be set when this Awake runs.
        stateMachine.Configure(this, Singleton<Game>.Instance.cameraFollow);
    }

    void Start()
    {
        // Enter waits until Start, by which time every object's Awake has run.
        stateMachine.CurrentState.Enter(this);
    }

    void Update()
    {
        stateMachine.CurrentState.Execute(this);
    }

    void LateUpdate()
    {
        stateMachine.CurrentState.ExecuteLate(this);
    }

    void FixedUpdate()
    {
        stateMachine.CurrentState.ExecuteFixed(this);
    }
    #endregion

    public void SwitchState(State<GameCamera> state)
    {
        // State objects are ScriptableObject instances, so their fields keep values between uses.
        stateMachine.ChangeState(state);
    }
}
