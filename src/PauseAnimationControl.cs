/*
 * Plays the first clip in animations forward (FadeIn) or backward (FadeOut) while
 * Game.Instance.isPaused holds, stepping it by real time rather than game time. FadeIn and FadeOut
 * set the direction, prepare the clip state in PlayAnimation and start UpdateCoroutine. That
 * coroutine samples the clip each frame and posts a finished event when the clip reaches its end.
 * SetAnimationToEndState samples the final pose at once.
 */
using System.Collections;
using UnityEngine;

public class PauseAnimationControl : MonoBehaviour {
    public AnimationClip[] animations;
    private bool isPlaying = false;
    private bool rewind = false;

    private float _progressTime;
    private float _timeAtLastFrame;
    private float _timeAtCurrentFrame;
    private float deltaTime;
    private AnimationState _currState;

    IEnumerator UpdateCoroutine() {
        _timeAtLastFrame = Time.realtimeSinceStartup;

        // The loop only runs while the game is paused. If the game is unpaused before the clip
        // ends, no finished event is sent.
        while (Game.Instance.isPaused) {
            _timeAtCurrentFrame = Time.realtimeSinceStartup;
            deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
            _timeAtLastFrame = _timeAtCurrentFrame;
            if (isPlaying) {
                _progressTime += rewind ? -deltaTime : deltaTime;

                // Example: a 2 s clip after 0.5 s of real time gets a normalizedTime of 0.25, and
                // Sample then applies that pose.
                _currState.normalizedTime = _progressTime / _currState.length;
                this.animation.Sample();    // Sample animation to the normalized time

                // Playing forward ends at the clip's length and playing backward ends at zero. The
                // state is then disabled and no further steps are applied.
                if ((!rewind && _progressTime >= _currState.length) || (rewind && _progressTime <= 0.0f)) {
                    if (rewind) {
                        Messenger.Invoke(GlobalNames.Event.MENU_ANIMATION_FADEOUT_FINISHED);
                    } else {
                        Messenger.Invoke(GlobalNames.Event.MENU_ANIMATION_FADEIN_FINISHED);
                    }

                    _currState.enabled = false;
                    isPlaying = false;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    private void PlayAnimation(string clipName) {
        _progressTime = rewind ? _currState.length : 0.0f;
        _currState = this.animation[clipName];
        _currState.weight = 1.0f;
        _currState.blendMode = AnimationBlendMode.Blend;
        // ClampForever holds the last pose instead of looping when normalizedTime reaches 1.
        _currState.wrapMode = WrapMode.ClampForever;
        _currState.normalizedTime = 0.0f;
        _currState.enabled = true;
        isPlaying = true;
    }

    public void FadeIn() {
        rewind = false;
        PlayAnimation(animations[0].name);
        StartCoroutine(UpdateCoroutine());
    }

    public void FadeOut() {
        rewind = true;
        PlayAnimation(animations[0].name);
        StartCoroutine(UpdateCoroutine());
    }

    public void SetAnimationToEndState() {
        _currState = this.animation[animations[0].name];
        _currState.weight = 1.0f;
        _currState.blendMode = AnimationBlendMode.Blend;
        _currState.wrapMode = WrapMode.ClampForever;
        _currState.normalizedTime = 1.0f;
        this.animation.Sample();
    }
}
