/*
 * Toggles the player between mrLight and drShadow. When the configured button is pressed and no
 * pause, death, cooldown, cleared allowSwitching or missing control blocks it, Update starts two
 * coroutines: Switching runs SwitchNow and holds canSwitch false for the cooldown, and
 * EmitCoolDownParticles briefly emits the new character's cooldown particles. SwitchNow hands
 * position, rotation, velocity and platform offset from the outgoing character to the incoming one
 * and flips isMrLight last. Each unpaused frame Update also copies the active character's position
 * and rotation onto the inactive one.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Switch between Shadow and Light
/// </summary>
[AddComponentMenu("Game/Player/Switch")]
public class Switch : MonoBehaviour {
    /// <summary>
    /// Button name read with Input.GetButtonDown, so it must be defined in Unity's Input Manager.
    /// </summary>
    public string button = "Fire1";

    /// <summary>
    /// These three defaults apply only until Start replaces them with values from the Game
    /// singleton's player settings.
    /// </summary>
    float cooldown = 0.5f; //cant switch again while this value is not reached
    float cooldownParticles = 0.6f; //cooldown particles start in this time (seconds)
    float cooldownparticlesTime = 0.1f; //how long is cooldown particles emitting

    /// <summary>
    /// Child names looked up under each character's transform in Start; if a child is renamed,
    /// FindChild returns null and the GetComponent call throws.
    /// </summary>
    public const string COOLDOWN_EMITTER = "msh_cooldownCircle";
    public const string SWITCH_EMITTERDRSHADOW = "SwitchParticlesMainShadow";
    public const string SWITCH_EMITTERMRLIGHT = "SwitchParticlesMainLight";

    PlayerControllerMrLight light_movement;
    Vector3 lightForward;

    CarryCrate carryCrate;
    /// <summary>
    /// False from the start of a switch until the cooldown elapses; Update checks it so presses
    /// during that time are ignored.
    /// </summary>
    bool canSwitch;

    ParticleEmitter shadowCooldownParticles;
    ParticleEmitter lightCooldownParticles;

    ParticleEmitter shadowWrongMediumEmitterA;
    ParticleEmitter lightWrongMediumEmitterA;

    ParticleSystem shadowSwitchParticles;
    ParticleSystem lightswitchParticles;
    /// <summary>
    /// Public gate that other components can clear to block switching; Update checks it alongside
    /// canSwitch.
    /// </summary>
    [HideInInspector]
    public bool allowSwitching = true;

    void Awake()
    {
        canSwitch = true;
        carryCrate = GetComponent<CarryCrate>();
    }

    void Start()
    {
        cooldown = Singleton<Game>.Instance.Settings.playerSettings.SwitchCooldown;
        cooldownParticles = Singleton<Game>.Instance.Settings.playerSettings.SwitchCooldownParticles;
        cooldownparticlesTime = Singleton<Game>.Instance.Settings.playerSettings.SwitchParticleTime;

        // Each lookup requires the named child with the right component; a missing one throws here
        // and leaves the following fields unset.
        shadowCooldownParticles = Singleton<Player>.Instance.drShadow.Transform.FindChild(COOLDOWN_EMITTER).GetComponent<ParticleEmitter>();
        lightCooldownParticles = Singleton<Player>.Instance.mrLight.Transform.FindChild(COOLDOWN_EMITTER).GetComponent<ParticleEmitter>();

        shadowSwitchParticles = Singleton<Player>.Instance.drShadow.Transform.FindChild(SWITCH_EMITTERDRSHADOW).GetComponent<ParticleSystem>();
        lightswitchParticles = Singleton<Player>.Instance.mrLight.Transform.FindChild(SWITCH_EMITTERMRLIGHT).GetComponent<ParticleSystem>();

        shadowWrongMediumEmitterA = Singleton<Player>.Instance.drShadow.Transform.FindChild("Particles_Shadow").GetComponent<ParticleEmitter>();
        lightWrongMediumEmitterA = Singleton<Player>.Instance.mrLight.Transform.FindChild("Particles_Light_A").GetComponent<ParticleEmitter>();

        carryCrate = GetComponent<CarryCrate>();
    }

    /// <summary>
    /// With cooldown 0.5, a press at t = 2.0 sets canSwitch false, switches at once, and accepts
    /// the next press only from about t = 2.5.
    /// </summary>
    public IEnumerator Switching()
    {
        canSwitch = false;
        SwitchNow();
        yield return new WaitForSeconds(cooldown);
        canSwitch = true;
    }

    /// <summary>
    /// Runs alongside Switching and reads isMrLight after its wait, when SwitchNow has already
    /// flipped it, so the particles show on the character just switched to; with 0.6 and 0.1 they
    /// emit from about 0.6 to 0.7 seconds after the press.
    /// </summary>
    private IEnumerator EmitCoolDownParticles()
    {
        yield return new WaitForSeconds(cooldownParticles);
        if (Singleton<Player>.Instance.isMrLight)
            lightCooldownParticles.emit = true;
        else
            shadowCooldownParticles.emit = true;
        yield return new WaitForSeconds(cooldownparticlesTime);
        if (Singleton<Player>.Instance.isMrLight)
            lightCooldownParticles.emit = false;
        else
            shadowCooldownParticles.emit = false;
    }

    /// <summary>
    /// Branches on the current character: isMrLight true moves into drShadow, otherwise into
    /// mrLight. The flag flips only at the end, so both branches read the old value.
    /// </summary>
    public void SwitchNow()
    {

        if (Singleton<Player>.Instance.isMrLight)
        {


            // Stops and clears the wrong-medium and cooldown emitters on both characters so no
            // particles carry through the switch.
            lightWrongMediumEmitterA.emit = false;
            lightCooldownParticles.emit = false;
            lightWrongMediumEmitterA.ClearParticles();
            lightswitchParticles.Stop();
            // mrLight and all its children are deactivated before drShadow is activated.
            Singleton<Player>.Instance.mrLight.gameObject.SetActiveRecursively(false);
            shadowWrongMediumEmitterA.emit = false;
            shadowWrongMediumEmitterA.ClearParticles();
            shadowCooldownParticles.emit = false;


            Singleton<Player>.Instance.drShadow.activate();
            Fabric.EventManager.Instance.PostEvent("SFX_Chars_SwitchSound2", gameObject);
            Singleton<Player>.Instance.drShadow.Movement.playerAnimationDrShadow.setNewIdle();
            // Carries mrLight's CharacterController velocity over to the drShadow rigidbody so
            // momentum continues across the switch.
            Singleton<Player>.Instance.drShadow.Movement.rigidbody.velocity = Singleton<Player>.Instance.mrLight.Movement.controller.velocity;
            // A jumping or ungrounded mrLight resets drShadow's glue, but m_isGrounded is set from
            // IsJumping alone, so a mrLight falling without a jump arrives with m_isGrounded true.
            if (Singleton<Player>.Instance.mrLight.Movement.IsJumping || !Singleton<Player>.Instance.mrLight.Movement.controller.isGrounded)
            {
                Singleton<Player>.Instance.drShadow.Movement.resetGlue();
            }
            Singleton<Player>.Instance.drShadow.Movement.m_isGrounded = !(Singleton<Player>.Instance.mrLight.Movement.IsJumping);
            Singleton<Player>.Instance.drShadow.Transform.position = Singleton<Player>.Instance.mrLight.Transform.position;
            // On a moving platform the shadow is offset by the platform's last velocity taken
            // without delta time.
            if (Singleton<Player>.Instance.mrLight.Movement.activePlatform != null)
            {
                Singleton<Player>.Instance.drShadow.Transform.position += Singleton<Player>.Instance.mrLight.Movement.lastPlatformVelocityWithoutDeltaTime;
            }
            Singleton<Player>.Instance.drShadow.Transform.rotation = Singleton<Player>.Instance.mrLight.Transform.rotation;
            // The shadow model is placed separately, at mrLight's position without that platform
            // offset.
            Singleton<Player>.Instance.drShadow.ShadowModel.transform.position = Singleton<Player>.Instance.mrLight.Transform.position;
            Singleton<Player>.Instance.drShadow.ShadowModel.transform.rotation = Singleton<Player>.Instance.mrLight.Transform.rotation;
            shadowSwitchParticles.Play();

            // When not grounded the un-dash animation is tried first; tryToDash then runs in both
            // cases.
            if (!Singleton<Player>.Instance.drShadow.Movement.m_isGrounded)
            {

                Singleton<Player>.Instance.drShadow.Movement.playerAnimationDrShadow.TryToDoUnDash();
            }
            Singleton<Player>.Instance.drShadow.Movement.tryToDash();

        }
        else
        {
            shadowWrongMediumEmitterA.emit = false;
            shadowWrongMediumEmitterA.ClearParticles();
            shadowCooldownParticles.emit = false;
            shadowSwitchParticles.Stop();
            // Reverse direction: drShadow's emitters are cleared and it is deactivated before
            // mrLight is brought back.
            Singleton<Player>.Instance.drShadow.deactivate();

            lightWrongMediumEmitterA.ClearParticles();
            lightWrongMediumEmitterA.emit = false;
            lightCooldownParticles.emit = false;
            Singleton<Player>.Instance.mrLight.Movement.playerAnimationLight.setNewIdle();
            // mrLight is re-enabled after setNewIdle and before resetTrail, whose coroutine is
            // hosted by this Switch component.
            Singleton<Player>.Instance.mrLight.gameObject.SetActiveRecursively(true);
            StartCoroutine(Singleton<Player>.Instance.mrLight.Movement.resetTrail());



            Fabric.EventManager.Instance.PostEvent("SFX_Chars_SwitchSound", gameObject);

            // Asks carryCrate to drop any carried crate before mrLight takes over; carryCrate
            // comes from GetComponent and must be present on this object.
            carryCrate.tryToDropCrate();
            // Horizontal speed is passed as a magnitude while vertical speed keeps its sign; a
            // shadow velocity of (-3, 2) gives setSpeeds(3, 2).
            Singleton<Player>.Instance.mrLight.Movement.setSpeeds(Mathf.Abs(Singleton<Player>.Instance.drShadow.Movement.rigidbody.velocity.x),
                                                                   Singleton<Player>.Instance.drShadow.Movement.rigidbody.velocity.y);

            // Raises mrLight by the absolute x of drShadow's up vector: an upright shadow with up
            // (0,1,0) adds 0, a shadow with up (1,0,0) adds 1 unit.
            Singleton<Player>.Instance.mrLight.transform.position = Singleton<Player>.Instance.drShadow.transform.position + Vector3.up * Mathf.Abs((Singleton<Player>.Instance.drShadow.transform.up).x);
            if (Singleton<Player>.Instance.drShadow.Movement.isOnMovingPlatform)
            {
                Singleton<Player>.Instance.mrLight.Transform.position += Singleton<Player>.Instance.drShadow.Movement.activePlatformSpeed;

            }

            // Only the x part of the shadow's forward is kept, so mrLight faces along the x axis;
            // a forward of (0,0,1) becomes zero and falls back to Vector3.right, which also keeps
            // LookRotation from receiving a zero vector.
            lightForward = Singleton<Player>.Instance.drShadow.Movement.transform.forward;

            lightForward.z = lightForward.y = 0.0f;


            if (lightForward == Vector3.zero)
            {
                lightForward = Vector3.right;
            }

            Singleton<Player>.Instance.mrLight.Movement.transform.rotation = Quaternion.LookRotation(lightForward);
            Singleton<Player>.Instance.mrLight.Movement.direction = Singleton<Player>.Instance.mrLight.Movement.transform.forward;

            // Clears mrLight's platform reference; the platform offset above was taken from
            // drShadow's movement instead.
            Singleton<Player>.Instance.mrLight.Movement.activePlatform = null;
            lightswitchParticles.Play();
        }
        // Flipped after both branches so each of them, and the cooldown coroutine that reads it
        // later, see a consistent value.
        Singleton<Player>.Instance.isMrLight = !Singleton<Player>.Instance.isMrLight;
    }

    /// <summary>
    /// A pause returns before both the switch check and the position copying, so the inactive
    /// character is not moved while paused.
    /// </summary>
    void Update()
    {
        //make sure we switch again only if we are allowed to
        if (Singleton<Game>.Instance.isPaused)
            return;
        if (canSwitch && Input.GetButtonDown(button)
           && allowSwitching
           && !Singleton<Player>.Instance.drShadow.Movement.onDeathCalled
           && !Singleton<Player>.Instance.mrLight.Movement.onDeathCalled)
        {
            // Control is checked on the active character only: mrLight through
            // Movement.canControl, drShadow through Input.canControl.
            bool canControl = false;
            if (Singleton<Player>.Instance.isMrLight)
            {
                if (Singleton<Player>.Instance.mrLight.Movement.canControl)
                {
                    canControl = true;
                }
            }
            else
            {
                if (Singleton<Player>.Instance.drShadow.Input.canControl)
                {
                    canControl = true;
                }
            }


            if (canControl)
            {
                // Switching is started first, so SwitchNow has already run when
                // EmitCoolDownParticles begins its wait.
                StartCoroutine(Switching());
                StartCoroutine(EmitCoolDownParticles());
            }



        }

        //make sure always observe the position of the active character
        if (Singleton<Player>.Instance.isMrLight)
        {
            //copy position and rotation
            Singleton<Player>.Instance.drShadow.Transform.position = Singleton<Player>.Instance.mrLight.Transform.position;
            Singleton<Player>.Instance.drShadow.Transform.rotation = Singleton<Player>.Instance.mrLight.Transform.rotation;
        }
        else
        {
            //copy position and rotation
            Singleton<Player>.Instance.mrLight.Transform.position = Singleton<Player>.Instance.drShadow.Transform.position;
            Singleton<Player>.Instance.mrLight.Transform.rotation = Singleton<Player>.Instance.drShadow.Transform.rotation;
        }
    }
}
