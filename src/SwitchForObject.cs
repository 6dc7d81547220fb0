/*
 * Drives a pushable switch. When Player isMrLight is false and activationPossible is set, pressing
 * Fire2 plays the switch's own "Button_down" clip and the player's push animation. After a delay
 * it then starts every prefixed clip on the linked objects, and a further press can rewind them
 * all. Start gathers those clips per object into parallel lists of names and played flags, which
 * the coroutines set and read. buttonChangesState marks a press or reset in progress: while it is
 * set, Update ignores input and clears the outline. activationPossible is only read here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwitchForObject : MonoBehaviour
{
	/// <summary>
	/// When set, a press only activates this switch and plays hints; the linked objects are started
	/// through triggerAnimationFromMasterSwitch.
	/// </summary>
	[HideInInspector]
	public bool isOneOfSeveralButtons;
	public string ANIMATION_PREFIX = "triggerableAnimation";
	public string MASTER_SWITCH_PREFIX = "master_anim";
	[HideInInspector]
	public bool activated = false;
	[HideInInspector]
	public bool activationPossible;
	public bool switchCanBeDeactivated = true;
	public float waitSecondsUntilPlatformStart = 1.0f;
	public GameObject[] objectsWithAnimation;
	public GameObject[] objectsWithHintAnimation;
	public float outlineStrength = 0.003f;
	private Animation ownAnimation;
	/// <summary>
	/// Holds only the entries of objectsWithAnimation that exist and have an Animation, in the
	/// order of the outer index of animationNames and animationsWerePlaying. Because skipped
	/// entries shift later ones, indices here can differ from those in the array.
	/// </summary>
	private System.Collections.ArrayList triggerableAnimations;
	private List<List<string>> animationNames = new List<List<string>>();
	private List<List<bool>> animationsWerePlaying = new List<List<bool>>();
	private System.Collections.ArrayList hintAnimations;
	private List<List<string>> hintAnimationNames = new List<List<string>>();
	private List<List<bool>> hintAnimationsWerePlaying = new List<List<bool>>();
	private bool hasOwnAnimation = false;
	private bool buttonChangesState = false;
	[HideInInspector]
	public Material switchBottom;
	[HideInInspector]
	public Material switchTop;

	// Use this for initialization
	void Start()
	{
		// Reading materials yields this renderer's own material instances, so outline changes
		// affect only this switch.
		switchBottom = GetComponent<MeshRenderer>().materials[0];
		// Needs at least three children; the third must carry the MeshRenderer of the top part.
		switchTop = transform.GetChild(2).GetComponent<MeshRenderer>().materials[0];
		buttonChangesState = false;
		triggerableAnimations = new System.Collections.ArrayList();
		hintAnimations = new System.Collections.ArrayList();
		int counter = 0;
		foreach (GameObject eachAnimationObject in objectsWithAnimation) {
			
			if (eachAnimationObject != null && eachAnimationObject.GetComponent<Animation>()) {
				
				Animation eachAnimation = eachAnimationObject.GetComponent<Animation>();
				triggerableAnimations.Insert(counter, eachAnimation);
				List<string> localAnimationNames = new List<string>();
				List<bool> localAnimationsWerePlaying = new List<bool>();
				
				foreach (AnimationState state in eachAnimation) {
					// "triggerableAnimationOpen" is collected and "Open" is not; the length check
					// skips short names before Substring can throw.
					if (state.name.Length >= ANIMATION_PREFIX.Length && state.name.Substring(0, ANIMATION_PREFIX.Length).CompareTo(ANIMATION_PREFIX) == 0) {
						localAnimationNames.Add(state.name);
						localAnimationsWerePlaying.Add(false);
					}
				}
				// One entry per object, also for an object without clips, so the lists keep step.
				animationNames.Insert(counter, localAnimationNames);
				animationsWerePlaying.Insert(counter, localAnimationsWerePlaying);
				
				counter += 1;
			} else {
				Debug.LogError("The GameObject " + gameObject.name + " with a switch script on it has a nulled gameObject on it or no animation Component, but size is " + objectsWithAnimation.Length);
			}
		}
		
		counter = 0;
		foreach (GameObject eachAnimationObject in objectsWithHintAnimation) {
			
			if (eachAnimationObject != null && eachAnimationObject.GetComponent<Animation>()) {
				
				Animation eachAnimation = eachAnimationObject.GetComponent<Animation>();
				hintAnimations.Insert(counter, eachAnimation);
				List<string> localHintAnimationNames = new List<string>();
				List<bool> localHintAnimationsWerePlaying = new List<bool>();
				
				foreach (AnimationState state in eachAnimation) {
					if (state.name.Length >= MASTER_SWITCH_PREFIX.Length && state.name.Substring(0, MASTER_SWITCH_PREFIX.Length).CompareTo(MASTER_SWITCH_PREFIX) == 0) {
						localHintAnimationNames.Add(state.name);
						localHintAnimationsWerePlaying.Add(false);
					}
				}
				hintAnimationNames.Insert(counter, localHintAnimationNames);
				hintAnimationsWerePlaying.Insert(counter, localHintAnimationsWerePlaying);
				
				counter += 1;
			} else {
				Debug.LogError("The GameObject " + gameObject.name + " with a switch script on it (hint) has a nulled gameObject on it or no animation Component, but size is " + objectsWithHintAnimation.Length);
			}
		}
		
		// hasOwnAnimation guards every later use of the "Button_down" state.
		if (gameObject.GetComponent<Animation>()) {
			ownAnimation = gameObject.GetComponent<Animation>();
			hasOwnAnimation = true;
		}
	}
	
	IEnumerator triggerAnimation()
	{
		// Set before the first yield so Update ignores further presses while the button goes down.
		buttonChangesState = true;
		// Player control stays blocked for the length of the button clip, or not at all without an
		// own animation.
		Player.Instance.drShadow.Input.canControl = false;
		Player.Instance.drShadow.ShadowModel.GetComponent<PlayerAnimationShadow>().PushButton();
		if (hasOwnAnimation) {
			ownAnimation["Button_down"].time = 0;
			ownAnimation["Button_down"].speed = 1;
			ownAnimation.Play("Button_down");
		}
		Fabric.EventManager.Instance.PostEvent("SFX_Misc_Object_Switch", gameObject);
		if (hasOwnAnimation) {
			yield return new WaitForSeconds(ownAnimation["Button_down"].length);
		}
		Player.Instance.drShadow.Input.canControl = true;
		activated = true;

		// A switch in a group leaves the linked objects to triggerAnimationFromMasterSwitch.
		if (!isOneOfSeveralButtons) {
			StartCoroutine(triggerOtherObjectAnimation());
		}
	}
	public void triggerAnimationFromMasterSwitch ()
	{
		// Starts the delayed start of linked clips whatever the state of activated.
		StartCoroutine(triggerOtherObjectAnimation());
	}
	
	IEnumerator triggerOtherObjectAnimation()
	{
		yield return new WaitForSeconds(waitSecondsUntilPlatformStart);
		
		for (int counter = 0; counter < triggerableAnimations.Count; counter++) {
			Animation mAnimation = triggerableAnimations[counter] as Animation;
			for (int counter2 = 0; counter2 < animationNames[counter].Count; counter2++) {
				string nameOfAnimation = animationNames[counter][counter2];
				// The flags record which clips were started, so rewindAnimation reverses only
				// those.
				animationsWerePlaying[counter][counter2] = true;
				// Rewinding to 0 restarts a clip that was already playing.
				mAnimation[nameOfAnimation].time = 0;
				// Blend leaves the object's other prefixed clips playing; Play would stop them.
				mAnimation.Blend(nameOfAnimation);
			}
		}
		buttonChangesState = false;
	}
	
	private void triggerHintAnimation()
	{
		for (int counter = 0; counter < hintAnimations.Count; counter++) {
			Animation mAnimation = hintAnimations[counter] as Animation;
			for (int counter2 = 0; counter2 < hintAnimationNames[counter].Count; counter2++) {
				string nameOfAnimation = hintAnimationNames[counter][counter2];
				hintAnimationsWerePlaying[counter][counter2] = true;
				mAnimation[nameOfAnimation].time = 0;
				mAnimation.Blend(nameOfAnimation);
			}
		}
		// Called right after triggerAnimation has set the flag, this clears it again, so with
		// hints played Update accepts input while the button clip still runs.
		buttonChangesState = false;
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// The outline appears only when the player is not in light form, no change is running,
		// activation is possible, and the switch is either inactive or can be deactivated.
		if (!Singleton<Player>.Instance.isMrLight && !buttonChangesState) {
			if (activationPossible) {
	            if (Input.GetButtonDown("Fire2")) {
					if (!activated) {
						StartCoroutine(triggerAnimation());
						if (isOneOfSeveralButtons) {
							// Hints play unless a MasterSwitch on this object reports that it was
							// activated.
							if (!GetComponent<MasterSwitch>() || !GetComponent<MasterSwitch>().masterWasActivated)
								triggerHintAnimation();
						}
					} else if (switchCanBeDeactivated) {
						resetSwitch(false);
					}
				}
				
				if (!activated || (activated && switchCanBeDeactivated)) {
					switchBottom.SetFloat("_Outline", outlineStrength);
					switchTop.SetFloat("_Outline", outlineStrength);	
				}
				else {
					switchBottom.SetFloat("_Outline", 0.0f);
					switchTop.SetFloat("_Outline", 0.0f);		
				}
			} else {
				switchBottom.SetFloat("_Outline", 0.0f);
				switchTop.SetFloat("_Outline", 0.0f);	
			}
		} else {
			switchBottom.SetFloat("_Outline", 0.0f);
			switchTop.SetFloat("_Outline", 0.0f);	
		}
	}
	
	public void resetSwitch(bool fastMode)
	{
		buttonChangesState = true;
		// Control stays blocked until rewindAnimation has handled the button clip.
		Player.Instance.drShadow.Input.canControl = false;
		// rewindAnimation clears the flag once it has finished, so a press meanwhile starts nothing.
		StartCoroutine(rewindAnimation(fastMode));
	}
	
	IEnumerator rewindAnimation(bool fastMode)
	{
		// Normal mode waits 0.25 s, plays the button clip backward from its end at speed -1, then
		// waits the rest, so a 1 s clip gives 0.25 + 0.75 s.
		if (!fastMode) {
			Player.Instance.drShadow.ShadowModel.GetComponent<PlayerAnimationShadow>().ReactivateButton();
			if (hasOwnAnimation) {
				yield return new WaitForSeconds(0.25f);
				ownAnimation["Button_down"].time = ownAnimation["Button_down"].length;
				ownAnimation["Button_down"].speed = -1;
				ownAnimation.Play("Button_down");
				yield return new WaitForSeconds(ownAnimation["Button_down"].length - 0.25f);
			}
		} else {
			if (hasOwnAnimation) {
				// Fast mode plays the button clip at speed -10 from its current time and does not
				// wait.
				ownAnimation["Button_down"].speed = -10;
				ownAnimation.Play("Button_down");
			}
		}

		Player.Instance.drShadow.Input.canControl = true;
		// activated is cleared before the linked clips rewind, but buttonChangesState still blocks
		// new presses.
		activated = false;

		for (int counter = 0; counter < triggerableAnimations.Count; counter++) {
			Animation mAnimation = triggerableAnimations[counter] as Animation;
			
			for (int counter2 = 0; counter2 < animationNames[counter].Count; counter2++) {
				string nameOfAnimation = animationNames[counter][counter2];
				float animationSpeed = mAnimation[nameOfAnimation].speed;
				
				if (animationsWerePlaying[counter][counter2]) {
					WrapMode animationWrapMode = mAnimation[nameOfAnimation].wrapMode;
					float animationTime;
					// A time of 0 is taken as a clip that ran to its end, so the rewind starts
					// from the full length.
					if (mAnimation[nameOfAnimation].time == 0) {
						animationTime = mAnimation[nameOfAnimation].length;
					} else {
						animationTime = mAnimation[nameOfAnimation].time;
					}
					mAnimation.Stop(nameOfAnimation);
					// Once stops the reversed clip at its start instead of looping it.
					mAnimation[nameOfAnimation].wrapMode = WrapMode.Once;
					if (fastMode) {
						mAnimation[nameOfAnimation].speed = -1000;
					} else {
						mAnimation[nameOfAnimation].time = animationTime;
						// Played at double speed backward, the clip needs half its elapsed time:
						// from 3 s, the wait below is 1.5 s.
						mAnimation[nameOfAnimation].speed = -2;
					}
					mAnimation.Blend(nameOfAnimation);
					
					if (fastMode) {
						yield return new WaitForSeconds(0.2f);
					} else {
						// Each started clip waits in turn, so the rewinds run one after another
						// and the total time is the sum of the waits.
						yield return new WaitForSeconds(animationTime / 2.0f);
					}
					mAnimation.Stop(nameOfAnimation);
					mAnimation[nameOfAnimation].time = 0;
					// Restores the saved wrap mode and leaves the clip at time 0, ready for the
					// next start.
					mAnimation[nameOfAnimation].wrapMode = animationWrapMode;
					animationsWerePlaying[counter][counter2] = false;
				}
				
				// Restores the saved speed for every collected clip, rewound or not.
				mAnimation[nameOfAnimation].speed = animationSpeed;
			}
		}
		
		for (int counter = 0; counter < hintAnimations.Count; counter++) {
			Animation mAnimation = hintAnimations[counter] as Animation;
			
			for (int counter2 = 0; counter2 < hintAnimationNames[counter].Count; counter2++) {
				string nameOfAnimation = hintAnimationNames[counter][counter2];
				float animationSpeed = mAnimation[nameOfAnimation].speed;
				
				if (hintAnimationsWerePlaying[counter][counter2]) {
					WrapMode animationWrapMode = mAnimation[nameOfAnimation].wrapMode;
					float animationTime;
					if (mAnimation[nameOfAnimation].time == 0) {
						animationTime = mAnimation[nameOfAnimation].length;
					} else {
						animationTime = mAnimation[nameOfAnimation].time;
					}
					mAnimation.Stop(nameOfAnimation);
					mAnimation[nameOfAnimation].wrapMode = WrapMode.Once;
					if (fastMode) {
						mAnimation[nameOfAnimation].speed = -1000;
					} else {
						mAnimation[nameOfAnimation].time = animationTime;
						mAnimation[nameOfAnimation].speed = -2;
					}
					mAnimation.Blend(nameOfAnimation);
					if (fastMode) {
						yield return new WaitForSeconds(0.2f);
					} else {
						yield return new WaitForSeconds(animationTime / 2.0f);
					}
					mAnimation.Stop(nameOfAnimation);
					mAnimation[nameOfAnimation].time = 0;
					mAnimation[nameOfAnimation].wrapMode = animationWrapMode;
					hintAnimationsWerePlaying[counter][counter2] = false;
				}
				mAnimation[nameOfAnimation].speed = animationSpeed;
			}
		}
		// Cleared only after every rewind wait has passed.
		buttonChangesState = false;
	}
}
