/*
 * A switch that the shadow character presses to start animation clips on other objects, and
 * presses again to play them back. Start collects, for each assigned object with an Animation, the
 * clips whose names begin with ANIMATION_PREFIX, into lists that share one index per object.
 * Update reads the Fire2 button and runs triggerAnimation or resetSwitch as coroutines. While
 * either one runs, buttonChangesState makes Update ignore input and hide the outline.
 * triggerAnimation marks each clip it starts in animationsWerePlaying, and rewindAnimation plays
 * back only the marked clips and clears the marks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContinueSwitch : MonoBehaviour {

    [HideInInspector]
    public bool activated;

    public GameObject[] objectsWithAnimation = null;

    [HideInInspector]
    public bool activationPossible;

    private Animation ownAnimation                          = null;
    /// <summary>
    /// Parallel lists: index i in all three describes the same object, and inner index j pairs a
    /// clip name with whether that clip was started.
    /// </summary>
    private ArrayList triggerableAnimations                 = null;
    private List<List<string>> animationNames               = new List<List<string>>();
    private List<List<bool>> animationsWerePlaying          = new List<List<bool>>();
    private bool hasOwnAnimation                            = false;
    private bool buttonChangesState                         = false;

    private Material switchBottom;
    private Material switchTop;

	public string ANIMATION_PREFIX                          = "continueTriggerAnimation";

    public float waitSecondsUntilPlatformStart              = 1.0f;
    public float outlineStrength                            = 0.003f;

    void Start() { 
        // Update writes the _Outline float of these materials; the top part is read from the
        // fourth child, so the hierarchy must keep it at index 3.
        switchBottom                                        = GetComponent<MeshRenderer>().materials[0];
        switchTop                                           = transform.GetChild(3).GetComponent<MeshRenderer>().materials[0];

        buttonChangesState                                  = false;

        triggerableAnimations                               = new ArrayList();

        int counter = 0;

        // counter only advances for valid objects, so a null or animation-less entry is skipped
        // without leaving a gap in the lists.
        foreach(GameObject objectWithAnimation in objectsWithAnimation) {

            if(objectWithAnimation != null && objectWithAnimation.GetComponent<Animation>()) {

                Animation mAnimation = objectWithAnimation.GetComponent<Animation>();
                triggerableAnimations.Insert(counter, mAnimation);

                List<string> myAnimationNames   = new List<string>();
                List<bool> myWerePlaying        = new List<bool>();

                foreach (AnimationState state in mAnimation) {

                    // Prefix test: with the default prefix, any name that starts with
                    // continueTriggerAnimation matches, and a name shorter than the prefix is
                    // rejected before Substring could throw.
                    if (state.name.Length >= ANIMATION_PREFIX.Length && state.name.Substring(0, ANIMATION_PREFIX.Length).CompareTo(ANIMATION_PREFIX) == 0) {
                        myAnimationNames.Add(state.name);
                        myWerePlaying.Add(false);
                    }
                }

                // One entry per object, also for an object without clips, so the lists keep step.
                animationNames.Insert(counter, myAnimationNames);
                animationsWerePlaying.Insert(counter, myWerePlaying);

                counter++;

            }
            else
                Debug.LogError("The GameObject " + gameObject.name + " with a ContinueSwitch script on it has a nulled gameObject on it or no animation Component, but size is " + objectsWithAnimation.Length);
        }

        // The switch's own Animation is optional; without it there is no Button_down clip and no
        // wait for it.
        if(gameObject.GetComponent<Animation>()) {
            ownAnimation                                    = gameObject.GetComponent<Animation>();
            hasOwnAnimation                                 = true;
        }
    }
    IEnumerator triggerAnimation() {

        buttonChangesState                                  = true;

        // Control is taken away only for the length of the press clip and is given back before the
        // platform delay.
        Singleton<Player>.Instance.drShadow.Input.canControl= false;

        Singleton<Player>.Instance.drShadow.ShadowModel.GetComponent<PlayerAnimationShadow>().PushButton();

        if(hasOwnAnimation) {
            ownAnimation["Button_down"].time                = 0.0f;
            ownAnimation["Button_down"].speed               = 1.0f;
            ownAnimation.Play("Button_down");
        }

        //Play the Sound for the Button
        Fabric.EventManager.Instance.PostEvent("SFX_Misc_Object_Switch", gameObject);

        // Without its own Animation there is no wait here, so activated is set in the same frame
        // as the press.
        if(hasOwnAnimation)
            yield return new WaitForSeconds(ownAnimation["Button_down"].length);

        Singleton<Player>.Instance.drShadow.Input.canControl= true;
        activated                                           = true;

        // buttonChangesState is still true during this delay, so a second press cannot rewind
        // clips that have not started yet.
        yield return new WaitForSeconds(waitSecondsUntilPlatformStart);

        int counter                                         = 0;

        while (counter < triggerableAnimations.Count) {
            Animation mAnimation = triggerableAnimations[counter] as Animation;
            int counter2 = 0;
            while(counter2 < animationNames[counter].Count) {
                string nameOfAnimation = animationNames[counter][counter2];
                animationsWerePlaying[counter][counter2] = true;
                // Each press starts the clips again from their first frame.
                mAnimation[nameOfAnimation].time = 0.0f;
                // Blend leaves the object's other prefixed clips playing; Play would stop them.
                mAnimation.Blend(nameOfAnimation);
                counter2 ++;
            }
            counter++;
        }

        buttonChangesState                                  = false;

        yield return 0;
    }

    void Update () { 

        // Input and outline are off while isMrLight is set or while a trigger or a rewind is
        // running.
        if(!Singleton<Player>.Instance.isMrLight && !buttonChangesState) {
            if(activationPossible) {
                if(Input.GetButtonDown("Fire2")) {

                    if(!activated) {

                        StartCoroutine(triggerAnimation());

                    }
                    else {
                        resetSwitch(false);
                    }
                }

                switchBottom.SetFloat("_Outline", outlineStrength);
                switchTop.SetFloat("_Outline", outlineStrength);

            }

            else {
                switchBottom.SetFloat("_Outline", 0.0f);
                switchTop.SetFloat("_Outline", 0.0f);
            }

        }
        else {

            switchBottom.SetFloat("_Outline", 0.0f);
            switchTop.SetFloat("_Outline", 0.0f);
        }
    }

    /// <summary>
    /// Public entry point for the rewind, which Update also uses on a second press; fastMode skips
    /// the shadow's gesture and the timed button rewind, and shortens each clip's wait to 0.2
    /// seconds.
    /// </summary>
    public void resetSwitch(bool fastMode) {

        // Stays set until rewindAnimation has finished, so a press meanwhile starts nothing.
        buttonChangesState                          = true;

        Singleton<Player>.Instance.drShadow.Input.canControl= false;

        StartCoroutine(rewindAnimation(fastMode));
    }

    IEnumerator rewindAnimation(bool fastMode) {

        if(!fastMode) {

            Singleton<Player>.Instance.drShadow.ShadowModel.GetComponent<PlayerAnimationShadow>().ReactivateButton();

            if(hasOwnAnimation) {
                // The button starts rising 0.25 seconds after the shadow's gesture; the later wait
                // subtracts those 0.25 seconds, so the two waits together last one clip length.
                yield return new WaitForSeconds(0.25f);

                ownAnimation["Button_down"].time            = ownAnimation["Button_down"].length;
                // Speed -1, starting from the clip's end, plays Button_down backwards at normal
                // rate.
                ownAnimation["Button_down"].speed           = -1.0f;
                ownAnimation.Play("Button_down");

                yield return new WaitForSeconds(ownAnimation["Button_down"].length - 0.25f);
            }
        }

        else {
            if(hasOwnAnimation) {
                // Fast mode plays the button backwards at ten times speed and does not wait for
                // it.
                ownAnimation["Button_down"].speed           = -10.0f;
                ownAnimation.Play("Button_down");
            }

        }
        // Control and the switch state come back before the clips rewind, while buttonChangesState
        // keeps input blocked until every clip is done.
        Singleton<Player>.Instance.drShadow.Input.canControl= true;
        activated                                           = false;

        int counter                                         = 0;

        // Clips are rewound one after another, and each waits before the next one starts, so the
        // total time is the sum of the waits.
        while (counter < triggerableAnimations.Count) {
            Animation mAnimation                            = triggerableAnimations[counter] as Animation;

            int counter2 = 0;

            while(counter2 < animationNames[counter].Count) {

                string nameOfAnimation                      = animationNames[counter][counter2];
                // Speed is saved for every clip and written back after it, because the rewind
                // below overwrites it with a negative value.
                float animationSpeed                        = mAnimation[nameOfAnimation].speed;

                if(animationsWerePlaying[counter][counter2]) {

                    WrapMode animationWrapMode              = mAnimation[nameOfAnimation].wrapMode;
                    float animationTime;

                    // A time of zero is taken as the clip's end, so the backwards play starts from
                    // the last frame.
                    if(mAnimation[nameOfAnimation].time == 0.0f)
                        animationTime                       = mAnimation[nameOfAnimation].length;
                    else
                        animationTime                       = mAnimation[nameOfAnimation].time;

                    mAnimation.Stop(nameOfAnimation);
                    mAnimation[nameOfAnimation].wrapMode    = WrapMode.Once;

                    if(fastMode)
                        mAnimation[nameOfAnimation].speed   = -1000.0f;

                    else {
                        mAnimation[nameOfAnimation].time    = animationTime;
                        // A speed of -2 runs the clip backwards at double speed, which is why the
                        // wait below is half the time: a clip at 3 seconds plays back in 1.5
                        // seconds.
                        mAnimation[nameOfAnimation].speed   = -2.0f;
                    }
                    mAnimation.Blend(nameOfAnimation);

                    if(fastMode)
                        yield return new WaitForSeconds(0.2f);

                    else
                        yield return new WaitForSeconds(animationTime/2.0f);

                    // Stopping the clip, resetting its time to zero and restoring the saved wrap
                    // mode leave it ready for the next press.
                    mAnimation.Stop(nameOfAnimation);
                    mAnimation[nameOfAnimation].time        = 0.0f;
                    mAnimation[nameOfAnimation].wrapMode    = animationWrapMode;

                    animationsWerePlaying[counter][counter2]= false;
                }
                mAnimation[nameOfAnimation].speed           = animationSpeed;
                counter2 ++;
            }
            counter++;
        }
        buttonChangesState                                  = false;

        yield return 0;
    }
}
