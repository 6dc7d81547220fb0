/*
 * Moves a death zone through four states, inactive, activating, active and deactivating, keeping a
 * lightning animation, looping sounds and the DeathZone flag in step. Start finds the child
 * animation and DeathZone script by tag, resolves the clip names and speeds, and starts the
 * inactive loop. prepareToActivate chains activationSequence into activeSequence, and
 * prepareToDeactivate chains deactivationSequence into inactiveSequence. The running flags and
 * deathZoneIsActive turn a request into a no-op while a transition runs or the zone is already in
 * that state. The lethal flag turns on only after the activation wait but turns off as soon as
 * deactivation begins.
 */
using UnityEngine;
using System.Collections;
using System;

public class L8S2AnimatedDeathzone : MonoBehaviour
{

	/// <summary>
	/// This also sets the activation clip's playback speed, and it is the wait before the zone
	/// becomes lethal.
	/// </summary>
	public float activationTimeSeconds;	// Time until deathzone is activated
	public float deactivationTimeSeconds;	// Time until deathzone is deactivated
	
	private Animation blitzAnimation;		// Animation of blitz at arc event
	private DeathZone deathZoneScript;	// DeathZone script attached to the deathzone

	private long startedAtFrame;

    private bool activationSequenceRunning;
    private bool deactivationSequenceRunning;
	
    /// <summary>
    /// These are clip name prefixes. Start replaces each one with the full name of a matching clip,
    /// and later clips are then compared against the replaced name. If no clip matches, the prefix
    /// is used unchanged.
    /// </summary>
    public string deathZoneArcActive = "deathZoneArcActive";
    public string deathZoneArcActivation = "deathZoneArcActivation";
    public string deathZoneArcDeactivation = "deathZoneArcDeactivation";
    public string deathZoneArcInactive = "deathZoneArcInactive";

    void Start ()
	{
		// Get the animation and the DeathZone script at start
		foreach (Transform child in transform)
		{
			// Get the blitz animation
			if (child.CompareTag("Todeszone_Blitz"))
			{
				if (child.gameObject.GetComponent<Animation>())
				{
					blitzAnimation = child.gameObject.GetComponent<Animation> ();
                    foreach (AnimationState singleAnimationStateOfBlitzAnimation in blitzAnimation)
                    {
                        // The length check keeps Substring from throwing on clip names shorter
                        // than the prefix.
                        if (singleAnimationStateOfBlitzAnimation.name.Length>=deathZoneArcActive.Length)
                        {
                            if (singleAnimationStateOfBlitzAnimation.name.Substring(0, deathZoneArcActive.Length).CompareTo(deathZoneArcActive) == 0)
                            {
                                deathZoneArcActive = singleAnimationStateOfBlitzAnimation.name;
                            }
                        }

                        if (singleAnimationStateOfBlitzAnimation.name.Length >= deathZoneArcActivation.Length)
                        {
                            if (singleAnimationStateOfBlitzAnimation.name.Substring(0, deathZoneArcActivation.Length).CompareTo(deathZoneArcActivation) == 0)
                            {
                                deathZoneArcActivation = singleAnimationStateOfBlitzAnimation.name;
                                if (activationTimeSeconds != 0)
                                {
                                    // Dividing the clip length by the target time makes the clip
                                    // span exactly that time. A 2 s clip with 4 s gives speed 0.5.
                                    // A time of 0 leaves the default speed and avoids dividing by
                                    // zero.
                                    blitzAnimation[deathZoneArcActivation].speed = blitzAnimation[deathZoneArcActivation].length / activationTimeSeconds;
                                }
                            }
                        }

                        if (singleAnimationStateOfBlitzAnimation.name.Length >= deathZoneArcDeactivation.Length)
                        {
                            if (singleAnimationStateOfBlitzAnimation.name.Substring(0, deathZoneArcDeactivation.Length).CompareTo(deathZoneArcDeactivation) == 0)
                            {
                                deathZoneArcDeactivation = singleAnimationStateOfBlitzAnimation.name;
                                if (deactivationTimeSeconds != 0)
                                {
                                    // Scales the clip to span deactivationTimeSeconds, as for
                                    // activation.
                                    blitzAnimation[deathZoneArcDeactivation].speed = blitzAnimation[deathZoneArcDeactivation].length / deactivationTimeSeconds;
                                }
                            }
                        }

                        if (singleAnimationStateOfBlitzAnimation.name.Length >= deathZoneArcInactive.Length)
                        {
                            if (singleAnimationStateOfBlitzAnimation.name.Substring(0, deathZoneArcInactive.Length).CompareTo(deathZoneArcInactive) == 0)
                            {
                                deathZoneArcInactive = singleAnimationStateOfBlitzAnimation.name;
                            }
                        }
                        
                    }
                }
			}
			// Set the DeathZone script
			else if (child.CompareTag("Todeszone_Main"))
			{
				// Only a child tagged Todeszone_Main that carries a DeathZone supplies the script
				// read by the sequences.
				if (child.GetComponent<DeathZone>())
				{
					deathZoneScript = child.GetComponent<DeathZone> ();
				}
			}
		}
		
		if(deathZoneScript)
		{
			// At start deathzone is not active
			deathZoneScript.deathZoneIsActive = false;
		}
		
		if (blitzAnimation)
		{
			// Play starts the inactive loop at once, while later state changes blend in with
			// CrossFade.
			blitzAnimation.Play(deathZoneArcInactive);
		}
			
	}

	IEnumerator activationSequence()
	{
		// The flag is set before the wait, so requests during the transition are ignored.
		activationSequenceRunning = true;
		// Fade in the activation animation
		blitzAnimation.CrossFade(deathZoneArcActivation);

		Fabric.EventManager.Instance.PostEvent("SFX_Deathzone_Inactive", Fabric.EventAction.StopSound, gameObject);

		Fabric.EventManager.Instance.PostEvent("SFX_Deathzone_Activation", Fabric.EventAction.PlaySound, gameObject);

		// Wait until the activation animation is finished
		yield return new WaitForSeconds(activationTimeSeconds);
		// The flag is cleared just before the active state starts, so a deactivation request
		// becomes possible from here on.
		activationSequenceRunning = false;
		StartCoroutine(activeSequence());
		
		yield return 0;
	}
	
	IEnumerator activeSequence()
	{
		// Fade in active loop
		blitzAnimation.CrossFade(deathZoneArcActive);

		// Turn on'deathZone script
		deathZoneScript.deathZoneIsActive = true;

		Fabric.EventManager.Instance.PostEvent("SFX_Deathzone_Activation", Fabric.EventAction.StopSound, gameObject);

		Fabric.EventManager.Instance.PostEvent("SFX_Deathzone_Active", Fabric.EventAction.PlaySound, gameObject);

		yield return 0;
	}

	IEnumerator deactivationSequence()
	{
        // The zone stops killing as soon as deactivation starts, not after the animation finishes.
        deactivationSequenceRunning = true;
		// Turn off deathzone script immediatly
		deathZoneScript.deathZoneIsActive = false;
		// Fade in the deactivation animation
		blitzAnimation.CrossFade(deathZoneArcDeactivation);

		Fabric.EventManager.Instance.PostEvent("SFX_Deathzone_Active", Fabric.EventAction.StopSound, gameObject);

		Fabric.EventManager.Instance.PostEvent("SFX_Deathzone_Deactivation", Fabric.EventAction.PlaySound, gameObject);
		
		// Wait until the deactivation animation is finsihed
		yield return new WaitForSeconds(deactivationTimeSeconds);
        deactivationSequenceRunning = false;
		// Once the wait ends, the zone returns to its idle loop and sound, and activation can be
		// requested again.
		StartCoroutine(inactiveSequence());

		yield return 0;
	}

	IEnumerator inactiveSequence()
	{
		Fabric.EventManager.Instance.PostEvent("SFX_Deathzone_Deactivation", Fabric.EventAction.StopSound, gameObject);

		Fabric.EventManager.Instance.PostEvent("SFX_Deathzone_Inactive", Fabric.EventAction.PlaySound, gameObject);

		// Fade in inactive animation
		blitzAnimation.CrossFade(deathZoneArcInactive);
		
		yield return 0;
	}

	public void prepareToActivate()
	{
		// During activation deathZoneIsActive is still false, so activationSequenceRunning is what
		// blocks a second start.
		if (!deactivationSequenceRunning && !activationSequenceRunning && !deathZoneScript.deathZoneIsActive)
		{
			StartCoroutine(activationSequence());
		}
	}

	public void prepareToDeactivate()
	{
		// A zone still activating cannot be deactivated until activeSequence has set the flag.
		if (!activationSequenceRunning && !deactivationSequenceRunning && deathZoneScript.deathZoneIsActive)
		{
			StartCoroutine(deactivationSequence());
		}
	}
}
