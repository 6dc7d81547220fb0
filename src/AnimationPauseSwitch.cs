/*
 * Lets the player toggle a set of animated objects between playing and paused with the Fire2
 * button, but only while Player.Instance.isMrLight is false. Only clips whose names start with
 * ANIMATION_PREFIX are affected, and pausing or resuming just switches their speed between a
 * stored value and zero. Start builds per-object lists of those clip names and speeds, all sharing
 * one index, and holds clips that don't play automatically at speed zero. Update draws the outline
 * and starts switchPushed, which plays the button down, flips each object's state and raises the
 * button again. resetSwitch restores the startup play states, while reset rewinds every collected
 * clip to its start and keeps its current speed.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using Fabric;
using UnityEngine;

public class AnimationPauseSwitch : MonoBehaviour {
    public String ANIMATION_PREFIX = "pauseableAnimation";
    /// <summary>
    /// True while switchPushed runs. Update then ignores input and clears the outline, so a second
    /// press cannot start an overlapping coroutine.
    /// </summary>
    bool buttonChangesState;

    public GameObject[] objectsWithAnimation;

    /// <summary>
    /// Not set in this class; Update only reads it to decide whether input and the outline are
    /// live.
    /// </summary>
    [HideInInspector]
    public bool activationPossible;

    Animation ownAnimation;

    /// <summary>
    /// pauseableAnimations, animationNames, animationSpeeds and isAnimationPlayingStates share one
    /// index per accepted object. The inner lists of animationNames and animationSpeeds share one
    /// index per prefixed clip.
    /// </summary>
    ArrayList pauseableAnimations;
    List<List<String>> animationNames = new List<List<String>>();
    /// <summary>
    /// Each speed is read in Start before any clip is paused, and is used as the speed to resume
    /// with.
    /// </summary>
    List<List<float>> animationSpeeds = new List<List<Single>>();
    /// <summary>
    /// Snapshot of the per-object play states, copied at the end of Start and restored by
    /// resetSwitch.
    /// </summary>
    List<bool> isAnimationPlayingStartupStates;
    List<bool> isAnimationPlayingStates;

    bool hasOwnAnimation;

    Material switchBottom;
    Material switchTop;
    public float outlineStrength = 0.003f;

    // Use this for initialization
    void Start() {
        // Child index 3 must exist and carry a MeshRenderer, because the first material of each
        // renderer receives the _Outline value in Update.
        switchBottom = GetComponent<MeshRenderer>().materials[0];
        switchTop = transform.GetChild(3).GetComponent<MeshRenderer>().materials[0];

        buttonChangesState = false;

        pauseableAnimations = new ArrayList();
        isAnimationPlayingStartupStates = new List<Boolean>();
        isAnimationPlayingStates = new List<Boolean>();

        Int32 counterOfAnimation = 0;
        foreach (GameObject objectToAnimate in objectsWithAnimation) {
            // Null entries and objects without an Animation are logged and skipped without
            // advancing counterOfAnimation. The accepted objects therefore stay packed from index
            // 0, and the parallel lists stay aligned.
            if (objectToAnimate != null && objectToAnimate.GetComponent<Animation>()) {
                Animation tempAnimation = objectToAnimate.GetComponent<Animation>();
                pauseableAnimations.Insert(counterOfAnimation, tempAnimation);
                List<String> tempAnimationNames = new List<String>();
                List<Single> tempAnimationsSpeeds = new List<Single>();
                Int32 counterOfClips = 0;
                foreach (AnimationState anim in tempAnimation) {
                    //insert animationnames for pausable animations
                    if (anim.name.Length >= ANIMATION_PREFIX.Length && anim.name.Substring(0, ANIMATION_PREFIX.Length).CompareTo(ANIMATION_PREFIX) == 0) {
                        tempAnimationNames.Add(anim.name);
                        // Recorded before the speed is set to zero below, so it holds the real
                        // resume speed.
                        tempAnimationsSpeeds.Add(tempAnimation[anim.name].speed);
                        if (tempAnimation.playAutomatically == false) {
                            // Clips that do not play automatically are started and held at speed
                            // zero, so pausing and resuming only changes speed. Blend keeps the
                            // object's other pausable clips playing; Play would stop them.
                            tempAnimation.Blend(anim.name);
                            tempAnimation[anim.name].speed = 0;
                        }
                    }
                    counterOfClips++;
                }
                // One entry per object, also for an object without clips, so the lists keep step.
                animationNames.Insert(counterOfAnimation, tempAnimationNames);
                animationSpeeds.Insert(counterOfAnimation, tempAnimationsSpeeds);
                // Play state is kept per object, not per clip. An object with playAutomatically
                // true starts as playing, so the first press pauses it.
                if (tempAnimation.playAutomatically == false) {
                    isAnimationPlayingStates.Insert(counterOfAnimation, false);
                } else {
                    isAnimationPlayingStates.Insert(counterOfAnimation, true);
                }

                counterOfAnimation++;
            } else {
                Debug.LogError("The GameObject " + gameObject.name + " with a switch script on it has a nulled gameObject on it or no animation Component, but size is " + objectsWithAnimation.Length);
            }
        }

        if (gameObject.GetComponent<Animation>()) {
            ownAnimation = gameObject.GetComponent<Animation>();
            hasOwnAnimation = true;
        }
        isAnimationPlayingStartupStates = new List<bool>(isAnimationPlayingStates);
    }

    IEnumerator switchPushed() {
        buttonChangesState = true;
        // Player control stays off for the length of the button-down clip, or for a zero-second
        // wait when there is no own animation.
        Player.Instance.drShadow.Input.canControl = false;
        Player.Instance.drShadow.ShadowModel.GetComponent<PlayerAnimationShadow>().PushButton();
        if (hasOwnAnimation) {
            ownAnimation["Button_down"].time = 0;
            ownAnimation["Button_down"].speed = 1;
            ownAnimation.Play("Button_down");            
        } 
        
        yield return new WaitForSeconds(hasOwnAnimation ? ownAnimation["Button_down"].length : 0f);

        Player.Instance.drShadow.Input.canControl = true;

        EventManager.Instance.PostEvent("SFX_Misc_Object_Switch", gameObject);
        //find out whether it has to be started or paused
        for (int counter = 0; counter < pauseableAnimations.Count; counter++) {
            // Each object flips on its own, so objects that started in different states stay
            // opposite. With one playing and one paused, a press pauses the first and resumes the
            // second.
            isAnimationPlayingStates[counter] = !isAnimationPlayingStates[counter];
            Animation mAnimation = pauseableAnimations[counter] as Animation;
            Int32 counter2 = 0;
            foreach (String nameOfAnimation in animationNames[counter]) {
                if (isAnimationPlayingStates[counter]) {
                    // counter2 walks animationNames[counter] in step with
                    // animationSpeeds[counter], which Start filled in the same order.
                    mAnimation[nameOfAnimation].speed = animationSpeeds[counter][counter2];
                } else {
                    mAnimation[nameOfAnimation].speed = 0;
                }

                counter2++;
            }
        }

        if (hasOwnAnimation) {                 
            // Plays the button clip backwards from its end to raise the button again.
            ownAnimation["Button_down"].speed = -1;
            ownAnimation["Button_down"].time = ownAnimation["Button_down"].length;
            ownAnimation.Play("Button_down");            
        } 
        buttonChangesState = false;
        yield return 0;
    }

    // Update is called once per frame
    void Update() {
        // Fire2 and the outline are only active here; every other case sets the outline to zero.
        if (!Player.Instance.isMrLight && !buttonChangesState) {
            if (activationPossible) {
                if (UnityEngine.Input.GetButtonDown("Fire2")) {
                    StartCoroutine(switchPushed());
                }
                //show outlining - to mark if the player has to wait till mrLight has left or not
                switchBottom.SetFloat("_Outline", outlineStrength);
                switchTop.SetFloat("_Outline", outlineStrength);
            } else {
                switchBottom.SetFloat("_Outline", 0);
                switchTop.SetFloat("_Outline", 0);
            }
        } else {
            switchBottom.SetFloat("_Outline", 0);
            switchTop.SetFloat("_Outline", 0);
        }
    }

    /**
     * Resets the switch (pre-initialization-state)
     **/
    public void resetSwitch() {
        Debug.Log("uaaaah");
        if (hasOwnAnimation) {
            // Plays the button clip backwards at ten times speed without setting its time.
            ownAnimation["Button_down"].speed = -10;
            ownAnimation.Play("Button_down");
        }
        //find out whether it has to be started or paused
        isAnimationPlayingStates = new List<bool>(isAnimationPlayingStartupStates);
        for (int counter = 0; counter < pauseableAnimations.Count; counter++) {
            Animation mAnimation = pauseableAnimations[counter] as Animation;
            Int32 counter2 = 0;
            foreach (String nameOfAnimation in animationNames[counter]) {
                if (isAnimationPlayingStates[counter]) {
                    mAnimation[nameOfAnimation].speed = animationSpeeds[counter][counter2];
                } else {
                    mAnimation[nameOfAnimation].speed = 0;
                }

                counter2++;
            }
        }
    }

    /**
     * Rewinds the animation (returns it to startup state) and returns to tis state afterwards (the correct pause/play-state)
     */
    public void reset() {
        // Unlike resetSwitch, this leaves isAnimationPlayingStates unchanged.
        StartCoroutine(rewindAnimation());
    }

    /**
     * This method rewinds the animation which it has controlled into the start-state and returns back into its correct play/pause state.
     **/
    IEnumerator rewindAnimation() {
        //rewind them 
        int counter = 0;
        // Clips are rewound one after another, each behind a 0.2 s wait, so three clips take about
        // 0.6 s in total.
        while (counter < pauseableAnimations.Count) {
            Animation mAnimation = pauseableAnimations[counter] as Animation;
            int counter2 = 0;
            while (counter2 < animationNames[counter].Count) {
                String nameOfAnimation = animationNames[counter][counter2];
                // The saved speed is the current one, which is 0 for a paused clip. After the
                // rewind, a paused clip therefore stays paused at time 0, while a playing clip
                // restarts from its beginning.
                float animationSpeed = mAnimation[nameOfAnimation].speed;
                var animationWrapMode = mAnimation[nameOfAnimation].wrapMode;

                mAnimation.Stop(nameOfAnimation);
                // With ClampForever and speed -1000, the clip runs backwards and is held at its
                // start during the wait instead of wrapping.
                mAnimation[nameOfAnimation].wrapMode = WrapMode.ClampForever;
                mAnimation[nameOfAnimation].speed = -1000;
                mAnimation.Blend(nameOfAnimation);

                yield return new WaitForSeconds(0.2f);

                mAnimation.Stop(nameOfAnimation);
                mAnimation[nameOfAnimation].time = 0;
                mAnimation[nameOfAnimation].wrapMode = animationWrapMode;
                mAnimation[nameOfAnimation].speed = animationSpeed;
                // Blend restarts the clip without stopping the object's other collected clips.
                mAnimation.Blend(nameOfAnimation);
                counter2++;
            }
            counter++;
        }
        yield return 0;
    }
}
