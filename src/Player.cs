/*
 * Holds the player state that the whole scene shares through Singleton<Player>.Instance: which
 * character, Mr Light or Dr Shadow, is active, the current checkpoint, and the death and respawn
 * flow. Awake registers the instance, builds a start checkpoint at the spawn position and fills in
 * missing references, and Start activates the spawn character. OnDeath freezes the camera and
 * hands the death to the active character's movement. tryToSwitchAndReset later restores the spawn
 * character, broadcasts PLAYER_RESPAWN and brings the camera back. LateUpdate moves
 * playerTransform onto the active character and derives velocity from it.
 */
using UnityEngine;


/// <summary>
/// Representing a static container for the player.
/// Includes all player settings and parameters,
/// to manage all kind of player-based tasks.
/// 
/// This class will be initialized by the game and can be accessed via
/// singletone pattern: Singleton<Player>.Instance.
/// </summary>
[RequireComponent(typeof(NewDetermination))]
[AddComponentMenu("Game/Player/Player")]
[RequireComponent(typeof(Switch))]
public class Player : Singleton<Player>
{
    //player game objects
    public const string SHADOW_OBJECT = "Shadow";
    public const string LIGHT_OBJECT = "MrLight";

    public Shadow drShadow;
    public MrLight mrLight;

    public GameObject ShadowObject;
    
    [HideInInspector]
    public Transform playerTransform;
    public Vector3 velocity;
    
    [HideInInspector]
    public bool isGrounded;
    Vector3 lastPosition;
    Vector3 tempVelocity;

    [HideInInspector]
    public NewDetermination newLightDeterminationScript;
    [HideInInspector]
    public Switch switchScript;
    [HideInInspector]
    public CarryCrate carryCrateScript;
    [HideInInspector]
    public BulletTime bulletTimeScript;

    #region Control Variables
    [HideInInspector]
    public bool wasDying;
    /// <summary>
    /// Set by OnDeath and cleared at the end of tryToSwitchAndReset; NewDetermination and
    /// LateUpdate skip their work while it holds.
    /// </summary>
    public bool isDying;
    [HideInInspector]
    public bool spawnAsMrLight;
    
    public bool isMrLight = true;

    [HideInInspector]
    public bool playerIsInDeathZone;
    
    /// <summary>
    /// Camera state saved in OnDeath and restored on respawn.
    /// </summary>
    private GlobalNames.CamState previousCamState;
    #endregion

    public Checkpoint currentCheckpoint;

    #region Monobehaviour Messages

    void Awake()
    {
        Singleton<Player>.Instance = this;
        isDying = false;

        // A child of the player object that LateUpdate moves onto whichever character is active.
        playerTransform = new GameObject("playerTransform").transform;
        playerTransform.position = this.transform.position;
        playerTransform.parent = this.transform;

        // Spawn-Position & Checkpoint
        GameObject startPosition = new GameObject("startPosition");
        startPosition.transform.position = this.transform.position;
        
        // Becomming a Checkpoint
        currentCheckpoint = startPosition.AddComponent<Checkpoint>();

        // basic checkpoint specific settings
        Transform respawnTransform = new GameObject("SpawnTransform").transform;
        respawnTransform.position = startPosition.transform.position;
        respawnTransform.parent = startPosition.transform;
        currentCheckpoint.SpawnTransform = respawnTransform;

        #region Shadow
        // References assigned in the Inspector are kept; only null ones are looked up, and a
        // failed lookup is only logged.
        if (ShadowObject == null)
        {
            ShadowObject = GameObject.Find(SHADOW_OBJECT);
            if(ShadowObject == null)
                Debug.Log("Player.cs: Cant find Shadow Object");
        }
        
        if (carryCrateScript == null)
        {
            carryCrateScript = this.GetComponent<CarryCrate>();
            if(carryCrateScript == null)
                Debug.Log("Player.cs: Cant find carryCrateScript");
        }
        
        if (switchScript == null)
        {
            switchScript = this.GetComponent<Switch>();
            if(switchScript == null)
                Debug.Log("Player.cs: Cant fin switchscript");
        }

        if (bulletTimeScript == null)
        {
            bulletTimeScript = this.GetComponent<BulletTime>();
            if (bulletTimeScript == null)
            {
                Debug.Log("Player.cs: Cant find BulletTime Script");
            }
        }

        if (drShadow == null)
        {
            // Relies on ShadowObject having been found above.
            drShadow = ShadowObject.GetComponent<Shadow>();
            if(drShadow == null)
                Debug.Log("Player.cs: Where is Shadowscript");
        }
        #endregion
        #region MrLight
        //MrLight
        if (mrLight == null)
        {
            mrLight = GameObject.Find(LIGHT_OBJECT).GetComponent<MrLight>();
            if (mrLight == null)
                Debug.Log("Player.cs: mrLight is not here");
        }
       
        #endregion
    }

    void Start()
    {
        // The Inspector value of isMrLight decides the spawn character.
        spawnAsMrLight = isMrLight;

        selectCharacters();
        newLightDeterminationScript = this.GetComponent<NewDetermination>();
    }

    public void selectCharacters()
    {
        isMrLight = spawnAsMrLight;

        if (spawnAsMrLight)
        {
            drShadow.deactivate();
            mrLight.gameObject.SetActiveRecursively(true);
        }
        else
        {
            mrLight.gameObject.SetActiveRecursively(false);
            drShadow.activate();
        }
    }

    /// <summary>
    /// Resets the checkpoint, then brings back the spawn character. If the other character is
    /// active, it resets that one's movement, swaps which is active and resets the spawn
    /// character's movement; otherwise it resets only the active movement. wasDying is set on every
    /// path. It then broadcasts PLAYER_RESPAWN, which unpauses NewDetermination, counts a death and
    /// restores the camera state that OnDeath saved.
    /// </summary>
    public void tryToSwitchAndReset()
    {
        if (currentCheckpoint != null)
        {
            currentCheckpoint.onResetCheckpoint();
        }

        if (isMrLight == false && spawnAsMrLight)
        {
            drShadow.Movement.Reset();
            isMrLight = !isMrLight;

            drShadow.deactivate();
            mrLight.gameObject.SetActiveRecursively(true);
            wasDying = true; // fix to prevent some bugs in character-switching

            mrLight.Movement.Reset();
        }
        else if (isMrLight && !spawnAsMrLight)
        {
            mrLight.Movement.Reset();
            isMrLight = !isMrLight;

            mrLight.gameObject.SetActiveRecursively(false);
            drShadow.activate();
            wasDying = true; // fix to prevent some bugs in character-switching

            drShadow.Movement.Reset();
        }
        else
        {
            wasDying = true; // fix to prevent some bugs in character-switching
            if (isMrLight)
            {
                mrLight.Movement.Reset();
            }
            else
            {
                drShadow.Movement.Reset();
            }
        }

        Messenger.Invoke(GlobalNames.Event.PLAYER_RESPAWN);
        Singleton<Game>.Instance.AddDeath();
        Singleton<GameCamera>.Instance.ChangeState(previousCamState);

        Singleton<GameCamera>.Instance.changeOffsetAtSpawn();

        isDying = false;
    }

    public void OnDeath()
    {
        // Repeat calls while dying are ignored, so the camera state saved on the first call is not
        // overwritten with the static state.
        if (isDying)
        {
            return;
        }

        isDying = true;
        previousCamState = Singleton<GameCamera>.Instance.GetState();
        
        Singleton<GameCamera>.Instance.ChangeState(GlobalNames.CamState.Static);

        if (isMrLight)
        {
            mrLight.Movement.OnDeath();
        }
        else
        {
            drShadow.Movement.OnDeath();
        }
    }

    void LateUpdate()
    {
        // lastPosition is taken before the dying check, so while dying it follows a
        // playerTransform that no longer moves.
        lastPosition = playerTransform.position;
        if (isDying)
            return;

        if (isMrLight)
        {
            playerTransform.position = mrLight.transform.position;
            playerTransform.rotation = mrLight.transform.rotation;
            isGrounded = mrLight.Movement.controller.isGrounded;
        }
        else
        {
            playerTransform.position = drShadow.Transform.position;
            playerTransform.rotation = drShadow.Transform.rotation;
            isGrounded = drShadow.Movement.m_isGrounded;
        }
        
        // Moving 0.1 units in a 0.02 second frame gives 5 units per second; a result of 100 or
        // more keeps the previous velocity.
        tempVelocity = (playerTransform.position - lastPosition)/Time.deltaTime;
        if(tempVelocity.magnitude < 100.0f)
            velocity = tempVelocity;
    }
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position + new Vector3(0,4,0), "playerGizmo.png");
    }
    #endregion
}
