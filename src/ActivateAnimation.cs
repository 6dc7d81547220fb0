using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/**
 * This script will only play an animation when the Player(he must have an instance of Light on him to trigger) 
 * is near the lightSwitch.
 * It can be set that it will rewind to the start when the light-player is away from the light-Switch
 */
[RequireComponent(typeof(LightDependentSwitch))]
public class ActivateAnimation : MonoBehaviour {
    //the lightSwitch, which is used to determine whether we are near or not.
    LightDependentSwitch trigger;

    //the objects on which the animation should be located
    public GameObject[] objectsWhichShouldBeAnimated;

    //the animations on which should be searched in the objectWhichShouldBeAnimated-Gameobject
    //the animations which might be played. 
    ArrayList triggerableAnimations;

    //the animations which has the prefix ANIMATION_PREFIX in its name to determine whether needs to be played
    public string ANIMATION_PREFIX = "asdf";
    /// <summary>
    /// Outer index matches triggerableAnimations; the inner list holds that object's clips whose
    /// names begin with ANIMATION_PREFIX.
    /// </summary>
    List<List<String>> animationNames = new List<List<String>>();

    //a boolean to determine whether the animation which has triggered it should rewind if the player with the light has left.
    public bool animationShallRewindIfNoMoreLightIsOnLightSwitch;

    //only needs the animation to be triggered once    
    bool wasTriggeredOnce;
    bool isRewinding;

    //a list which contains information about which animation was playing before actiavtion and wasnt forced to stop
    List<List<bool>> animationsWerePlaying = new List<List<bool>>();

    // Use this for initialization
    void Start() {
        trigger = GetComponent<LightDependentSwitch>();

        triggerableAnimations = new ArrayList();
        Int32 counterOfAnimation = 0;
        foreach (GameObject objectToAnimate in objectsWhichShouldBeAnimated) {
            // A null or animation-less entry pauses the editor and is skipped, so the lists only
            // hold valid objects.
            if (objectToAnimate == null || objectToAnimate.GetComponent<Animation>() == false) {
                Debug.Log("The GameObject " + gameObject.name + " with a ActivateAnimation script on it has a nulled gameObject on it or no animation Component, but size is " + objectsWhichShouldBeAnimated.Length);
                Debug.Break();
            } else {
                Animation tempAnimation = objectToAnimate.GetComponent<Animation>();
                triggerableAnimations.Insert(counterOfAnimation, tempAnimation);
                List<String> tempAnimationNames = new List<String>();
                List<bool> tempAnimationsWerePlaying = new List<Boolean>();
                foreach (AnimationState anim in tempAnimation) {
                    // Matches by prefix; names shorter than the prefix are skipped to keep
                    // Substring within range.
                    if (anim.name.Length >= ANIMATION_PREFIX.Length && anim.name.Substring(0, ANIMATION_PREFIX.Length).CompareTo(ANIMATION_PREFIX) == 0) {
                        tempAnimationNames.Add(anim.name);
                        tempAnimationsWerePlaying.Add(false);
                    }
                }
                // One entry per object, also for an object without clips, so the lists keep step.
                animationNames.Insert(counterOfAnimation, tempAnimationNames);
                animationsWerePlaying.Insert(counterOfAnimation, tempAnimationsWerePlaying);
                counterOfAnimation++;
            }
        }
        wasTriggeredOnce = false;
    }

    // Update is called once per frame. 
    void Update() {
        // Starts every prefixed clip from time zero just once until a rewind clears
        // wasTriggeredOnce.
        if (trigger.Enabled && !wasTriggeredOnce) {
            for (int i = 0; i < triggerableAnimations.Count; i++) {
                Animation objectAnimation = triggerableAnimations[i] as Animation;
                for (int j = 0; j < animationNames[i].Count; j++) {
                    String animationName = animationNames[i][j];
                    // Marks the clip so the later rewind knows which ones to play backwards.
                    animationsWerePlaying[i][j] = true;
                    objectAnimation[animationName].time = 0;
                    objectAnimation[animationName].speed = 1;
                    // Blend leaves the object's other prefixed clips playing; Play would stop them.
                    objectAnimation.Blend(animationName);
                }
            }
            wasTriggeredOnce = true;

            // For a one-way switch, child particle emitters are turned off and every child
            // Animation plays its default clip.
            if (!animationShallRewindIfNoMoreLightIsOnLightSwitch) {
                if (gameObject.GetComponentInChildren<ParticleEmitter>()) {
                    foreach (ParticleEmitter pa in gameObject.GetComponentsInChildren<ParticleEmitter>()) {
                        pa.emit = false;
                    }
                }
                if (gameObject.GetComponentInChildren<Animation>()) {
                    foreach (Animation anim in gameObject.GetComponentsInChildren<Animation>()) {
                        anim.Play();
                    }
                }
            }
        } else if (!trigger.Enabled && animationShallRewindIfNoMoreLightIsOnLightSwitch && wasTriggeredOnce && !isRewinding) {
            isRewinding = true;
            StartCoroutine(rewindAnimation(false));
        }
    }

    IEnumerator rewindAnimation(Boolean fastMode) {
        int counter = 0;
        while (counter < triggerableAnimations.Count) {
            Animation mAnimation = triggerableAnimations[counter] as Animation;
            int counter2 = 0;
            while (counter2 < animationNames[counter].Count) {
                String nameOfAnimation = animationNames[counter][counter2];
                if (animationsWerePlaying[counter][counter2] == true) {
                    var animationWrapMode = mAnimation[nameOfAnimation].wrapMode;
                    float animationTime;
                    // Time zero is taken to mean the clip has finished, so the rewind begins from
                    // its full length.
                    if (mAnimation[nameOfAnimation].time == 0) {
                        animationTime = mAnimation[nameOfAnimation].length;
                    } else {
                        animationTime = mAnimation[nameOfAnimation].time;
                    }

                    mAnimation.Stop(nameOfAnimation);
                    // ClampForever keeps the clip from wrapping or stopping while its time runs
                    // backwards.
                    mAnimation[nameOfAnimation].wrapMode = WrapMode.ClampForever;
                    if (fastMode) {
                        // Fast mode runs at -1000 for 0.2 s, far more than enough to reach the
                        // start of any ordinary clip.
                        mAnimation[nameOfAnimation].speed = -1000;
                    } else {
                        mAnimation[nameOfAnimation].time = animationTime;
                        mAnimation[nameOfAnimation].speed = -1;
                    }
                    mAnimation.Blend(nameOfAnimation);
                    if (fastMode) {
                        yield return new WaitForSeconds(0.2f);
                    } else {
                        // At speed -1, waiting for the start time is exactly enough to reach zero.
                        yield return new WaitForSeconds(animationTime);
                    }
                    mAnimation.Stop(nameOfAnimation);
                    mAnimation[nameOfAnimation].time = 0;
                    // The original wrap mode is restored only after the clip is stopped at time
                    // zero.
                    mAnimation[nameOfAnimation].wrapMode = animationWrapMode;
                    animationsWerePlaying[counter][counter2] = false;
                }
                counter2++;
            }
            counter++;
        }
        // Cleared only after every clip has been rewound, so the switch can trigger again.
        wasTriggeredOnce = false;
        isRewinding = false;
        yield return 0;
    }
}
