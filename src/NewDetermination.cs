/*
 * Decides each frame whether the active character stands in the wrong medium, and applies the
 * penalties for it. Lights reported through Messenger events are kept in a list. Update asks
 * LightDetermination for Mr Light, or ShadowDetermination for Dr Shadow, to set falseMedium using
 * spot cones and Env-layer linecasts. While falseMedium holds, timeInFalseMedium grows and drives
 * a sound parameter, gamepad vibration and the _AlphaThreshold dissolve on the character's
 * materials; leaving the wrong medium resets all of these. Going past settings.killTime kills the
 * player and pauses the check until PLAYER_RESPAWN clears isPaused.
 */
using UnityEngine;
using XInputDotNetPure;
using System.Collections.Generic;
using Fabric;

[AddComponentMenu("Game/Player/NewLightdetermination")]
public class NewDetermination : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Multiplied by a light's spotAngle to give the largest angle, in degrees, between the light's
    /// forward axis and a body point that still counts as lit; a 60 degree spot gives 28.74.
    /// </summary>
    private const float visualAngleFactor = 0.479f;
    
    /// <summary>
    /// Lights added by LIGHT_ENABLE and not yet removed by LIGHT_DISABLE or LIGHT_DESTROY; AddLight
    /// keeps the list free of duplicates.
    /// </summary>
    private List<Light> lights;

    public bool isPaused;
    /// <summary>
    /// Holds only the Env layer, so only Env colliders can block a light's line to the head or
    /// foot.
    /// </summary>
    private LayerMask lineCastMask;
    private PlayerSettings settings;

    private bool headInLight;
    private bool footInLight;
    private bool falseMedium;
    /// <summary>
    /// Seconds spent in the wrong medium without a break; reset to zero on leaving it, on death and
    /// on respawn.
    /// </summary>
    public float timeInFalseMedium;

    private bool wrongMediumIndicationPlaying;
    /// <summary>
    /// True only once a connected pad has been found in Start; every vibration call is skipped
    /// otherwise.
    /// </summary>
    private bool playerIndexSet;
    private PlayerIndex playerIndex;

    public NewDetermination()
    {
    }

    #endregion

    #region Monobehavior Messages

    void Awake()
    {
        timeInFalseMedium = 0.0f;
        falseMedium = isPaused = false;
        lights = new List<Light>();

        lineCastMask = 1 << LayerMask.NameToLayer("Env");
    }

    void Start()
    {
        settings = Singleton<Game>.Instance.Settings.playerSettings;
        // Only pad index 0 is probed, and only once; if it is not connected at Start, vibration
        // stays off for this component.
        if (!playerIndexSet)
        {
            PlayerIndex testPlayerIndex = (PlayerIndex)0;
            GamePadState testState = GamePad.GetState(testPlayerIndex);
            if (testState.IsConnected)
            {
                playerIndex = testPlayerIndex;
                playerIndexSet = true;
            }
        }

        if (settings.vibrationStrengh > 1.0f)
        {
            settings.vibrationStrengh = 1.0f;
        }
    }

    void OnEnable()
    {
        Messenger<Light>.AddListener(GlobalNames.Event.LIGHT_ENABLE, AddLight);
        Messenger<Light>.AddListener(GlobalNames.Event.LIGHT_DISABLE, RemoveLight);
        Messenger<Light>.AddListener(GlobalNames.Event.LIGHT_DESTROY, RemoveLight);
        Messenger.AddListener(GlobalNames.Event.PLAYER_RESPAWN, PlayerRespawn);
    }

    void OnDisable()
    {
        Messenger<Light>.RemoveListener(GlobalNames.Event.LIGHT_ENABLE, AddLight);
        Messenger<Light>.RemoveListener(GlobalNames.Event.LIGHT_DISABLE, RemoveLight);
        Messenger<Light>.RemoveListener(GlobalNames.Event.LIGHT_DESTROY, RemoveLight);
        Messenger.RemoveListener(GlobalNames.Event.PLAYER_RESPAWN, PlayerRespawn);
    }

	/// <summary>
	/// Handler for PLAYER_RESPAWN, which Player.tryToSwitchAndReset broadcasts; it restarts the
	/// checks that Update paused on death.
	/// </summary>
	void PlayerRespawn()
	{
		this.isPaused = false;
		timeInFalseMedium = 0.0f;
	}

    private void AddLight(Light _light)
    {
        if (!lights.Contains(_light))
        {
            lights.Add(_light);
        }
    }

    /// <summary>
    /// Disabling and destroying both remove the light; a light that is not in the list leaves it
    /// unchanged.
    /// </summary>
    private void RemoveLight(Light _light)
    {
        lights.Remove(_light);
    }

	/// <summary>
	/// Motor speeds follow the progress of the stay. For the first 0.2 seconds the left motor runs
	/// at full. After that, while timeInFalseMedium/killTime is at most 0.5, only the right motor
	/// runs, at strength times that ratio. Past 0.5 the left motor is also set, to -0.1 + 0.3 times
	/// the ratio. With killTime 2 and 1.5 seconds in, the ratio is 0.75, so left is 0.125 and right
	/// is 0.75 times strength.
	/// </summary>
	private void doVibrationForWrongMediumWithTime() {
		if (!settings.enableVibration || Singleton<Game>.Instance.isPaused) {
			return;
		}
		
        if (timeInFalseMedium <= 0.2f)
        {
			GamePad.SetVibration(playerIndex, 1.0f, 0);
        }
        else if (timeInFalseMedium / settings.killTime <= 0.5f)
		{
			GamePad.SetVibration(playerIndex, 0, settings.vibrationStrengh * (timeInFalseMedium / settings.killTime));
		}
		else
		{
			GamePad.SetVibration(playerIndex, -0.1f + 0.3f * (timeInFalseMedium / settings.killTime), settings.vibrationStrengh*(timeInFalseMedium / settings.killTime));
		}
	}
	
	void Update ()
	{
        if (isPaused || Singleton<Player>.Instance.isDying)
        {
            return;
        }

        // Nothing is checked during the first 0.1 seconds after a level loads.
        if (Time.timeSinceLevelLoad <= 0.1)
            return;

        ParticleEmitter pe = Singleton<Player>.Instance.drShadow.particleEmitterDrShadowA;
        
        // Both emitters are switched off every frame, and the wrong-medium branch switches the
        // active one back on, so they emit only while the condition holds.
        falseMedium = pe.emit = false;
        Singleton<Player>.Instance.mrLight.particleEmitterMrLightA.emit = pe.emit;

        if (Singleton<Player>.Instance.isMrLight)
        {
            LightDetermination();
        }
        else
        {
            ShadowDetermination();
        }

        if (falseMedium)
        {
            if (!wrongMediumIndicationPlaying)
            {
                Fabric.EventManager.Instance.PostEvent("SFX_Chars_Light_Wrong_Medium", Fabric.EventAction.PlaySound, this.gameObject);
                wrongMediumIndicationPlaying = true;
            }

            // calculate dissolve and onset bloom effects if light is in false medium
            timeInFalseMedium += Time.deltaTime;
            // Ratio of the stay to killTime, 0 on entry and 1 at death; 0.5 seconds with killTime
            // 2 gives 0.25. The sound parameter gets this raw ratio, while the materials get it
            // after scaling by dissolveStrength.
            float fDissolve = timeInFalseMedium / settings.killTime;
			
			//get RTPC in FMod in box collider script
			Fabric.EventManager.Instance.PostEvent("SFX_Chars_Light_Wrong_Medium", Fabric.EventAction.SetParameter, fDissolve, null);
			
			// vibration - should never be played upon spawn - check at start
			if (playerIndexSet)
			{
				doVibrationForWrongMediumWithTime();
			}
			
			//modulate the fDissolve-Value with our settings to give the designer some freedom
			fDissolve *= settings.dissolveStrength;
			
            // check which player is shining
            if (Singleton<Player>.Instance.isMrLight)
            {
                // play the glow effect for the player
                Singleton<Player>.Instance.mrLight.lightMaterialBody.SetFloat("_AlphaThreshold", fDissolve);
                Singleton<Player>.Instance.mrLight.lightMaterialHead.SetFloat("_AlphaThreshold", fDissolve);
				Singleton<Player>.Instance.mrLight.particleEmitterMrLightA.emit = true;
				
				//check if the dash is still available
				if (timeInFalseMedium >= settings.timeHowLongDashIsAvailable) {
					// Past timeHowLongDashIsAvailable, the dash is taken away and hasBeenInLight
					// is cleared. Before that point, the dash is given back only if hasBeenInLight
					// is still set.
					Singleton<Player>.Instance.drShadow.Movement.dashAvailable = false;
					Singleton<Player>.Instance.mrLight.Movement.hasBeenInLight = false;
				} else if (timeInFalseMedium < settings.timeHowLongDashIsAvailable && Singleton<Player>.Instance.mrLight.Movement.hasBeenInLight) {
					Singleton<Player>.Instance.drShadow.Movement.dashAvailable = true;
				}
            }
            else
            {
				Singleton<Player>.Instance.drShadow.particleEmitterDrShadowA.emit = true;
                // play shadow dissolve effect
                Singleton<Player>.Instance.drShadow.shadowRoboMaterialArms.SetFloat("_AlphaThreshold", fDissolve);
                Singleton<Player>.Instance.drShadow.shadowRoboMaterialLegs.SetFloat("_AlphaThreshold", fDissolve);
                Singleton<Player>.Instance.drShadow.shadowRoboMaterialBody.SetFloat("_AlphaThreshold", fDissolve);
                Singleton<Player>.Instance.drShadow.shadowShadowMaterial.SetFloat("_AlphaThreshold", fDissolve);
            }
        }
        else
        {
            // what to do if somebody is in the light
            if (wrongMediumIndicationPlaying)
            {
                // The stop and the parameter reset happen once, on the first frame out of the
                // wrong medium.
                Fabric.EventManager.Instance.PostEvent("SFX_Chars_Light_Wrong_Medium", Fabric.EventAction.StopSound, this.gameObject);
				Fabric.EventManager.Instance.PostEvent("SFX_Chars_Light_Wrong_Medium", Fabric.EventAction.SetParameter, 0f, null);
                wrongMediumIndicationPlaying = false;
                if (playerIndexSet && settings.enableVibration)
                {
					GamePad.SetVibration(playerIndex, 0,0); // vibration off
                }
            }
            // reset values to use them again
            timeInFalseMedium = 0.0f;
            
            if (Singleton<Player>.Instance.isMrLight)
            {
                Singleton<Player>.Instance.mrLight.lightMaterialBody.SetFloat("_AlphaThreshold", 0f);
                Singleton<Player>.Instance.mrLight.lightMaterialHead.SetFloat("_AlphaThreshold", 0f);
            }
            else
            {
                Singleton<Player>.Instance.drShadow.shadowRoboMaterialArms.SetFloat("_AlphaThreshold", 0f);
                Singleton<Player>.Instance.drShadow.shadowRoboMaterialLegs.SetFloat("_AlphaThreshold", 0f);
                Singleton<Player>.Instance.drShadow.shadowRoboMaterialBody.SetFloat("_AlphaThreshold", 0f);
                Singleton<Player>.Instance.drShadow.shadowShadowMaterial.SetFloat("_AlphaThreshold", 0f);
            }

            // hasBeenInLight is set only while airborne in the right medium, and this reads Mr
            // Light's controller whichever character is active.
            if (!Singleton<Player>.Instance.mrLight.Movement.controller.isGrounded)
            {
                Singleton<Player>.Instance.mrLight.Movement.hasBeenInLight = true;
            }
		}

        // Checked after the accumulation, so death comes on the first frame the stay exceeds
        // killTime; isPaused then blocks further checks until PlayerRespawn.
        if (timeInFalseMedium > settings.killTime)
        {
            Singleton<Player>.Instance.OnDeath();
			Fabric.EventManager.Instance.PostEvent("SFX_Chars_Wrong_Medium_Death", this.gameObject);
            timeInFalseMedium = 0.0f;
            isPaused = true;
            falseMedium = false;
        }
    }

    void OnReset()
    {
    }
    #endregion

    #region Functions

    /// <summary>
    /// Mr Light is in the right medium only when both foot and head are lit. A point is lit by an
    /// enabled spot light when its angle from the light's forward axis is below spotAngle times
    /// visualAngleFactor and no Env collider lies on the line between them. The flags persist
    /// across the loop, so one light may light the foot and another the head; the loop returns as
    /// soon as both are set. An empty list, or no lights covering both points, means the wrong
    /// medium.
    /// </summary>
    void LightDetermination()
    {
        if (lights.Count == 0)
        {
            falseMedium = true;
            return;
        }

        headInLight = footInLight = false;
        foreach (Light light in lights)
        {
            if (light.type == LightType.Spot && light.enabled)
            {
                Quaternion newRot1 = Quaternion.AngleAxis(light.spotAngle * visualAngleFactor, Vector3.forward);

                Debug.DrawRay(light.transform.position, newRot1 * (light.transform.forward) * 100);
                Debug.DrawRay(light.transform.position, Quaternion.Inverse(newRot1) * (light.transform.forward) * 100);

                RaycastHit hit;
                bool blocked = Physics.Linecast(light.transform.position, Singleton<Player>.Instance.mrLight.Foot.position, out hit, lineCastMask);
                Debug.DrawLine(Singleton<Player>.Instance.mrLight.Foot.position, light.transform.position, Color.yellow);
                if (!footInLight && (light.spotAngle * visualAngleFactor) > Vector3.Angle(Singleton<Player>.Instance.mrLight.Foot.position - light.transform.position, light.transform.forward)
                    && !blocked)
                {
                    footInLight = true;
                }

                blocked = Physics.Linecast(light.transform.position, Singleton<Player>.Instance.mrLight.Head.position, out hit, lineCastMask);
                if (!headInLight && (light.spotAngle * visualAngleFactor) > Vector3.Angle(Singleton<Player>.Instance.mrLight.Head.position - light.transform.position, light.transform.forward)
                    && !blocked)
                {
                    headInLight = true;
                }
            }

            if (headInLight && footInLight)
            {
                falseMedium = false;

                return;
            }
        }

        falseMedium = true;
    }

    /// <summary>
    /// Dr Shadow is in the wrong medium as soon as any enabled spot light reaches either its foot
    /// or its head under the same cone and linecast test. An empty list leaves it in the right
    /// medium.
    /// </summary>
    void ShadowDetermination()
    {
        falseMedium = false;
        if (lights.Count == 0)
        {
            return;
        }

        foreach (Light light in lights)
        {
            if (light.type == LightType.Spot && light.enabled)
            {
                Quaternion newRot1 = Quaternion.AngleAxis(light.spotAngle * visualAngleFactor, Vector3.forward);

                Debug.DrawRay(light.transform.position, newRot1 * (light.transform.forward) * 100);
                Debug.DrawRay(light.transform.position, Quaternion.Inverse(newRot1) * (light.transform.forward) * 100);

                if ((light.spotAngle * visualAngleFactor) > Vector3.Angle(Singleton<Player>.Instance.drShadow.Foot.position - light.transform.position, light.transform.forward)
                    && !Physics.Linecast(light.transform.position, Singleton<Player>.Instance.drShadow.Foot.position, lineCastMask))
                {
                    falseMedium = true;
                    break;
                }

                if ((light.spotAngle * visualAngleFactor) > Vector3.Angle(Singleton<Player>.Instance.drShadow.Head.position - light.transform.position, light.transform.forward)
                    && !Physics.Linecast(light.transform.position, Singleton<Player>.Instance.drShadow.Head.position, lineCastMask))
                {
                    falseMedium = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Turns both motors off, but only if a pad was found in Start; it is also called when the
    /// application quits.
    /// </summary>
    public void StopVibration()
    {
        if (playerIndexSet)
		{
			GamePad.SetVibration(playerIndex, 0,0); // vibration off
        }
    }

    void OnApplicationQuit()
    {
        StopVibration();
    }

    #endregion
}
