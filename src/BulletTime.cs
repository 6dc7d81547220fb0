/*
 * Eases Time.timeScale down to a floor of 0.05, holds it there, then eases it back to 1.
 * activateBulletTime sets the rate and hold time, plays a start sound and arms the slowdown,
 * either at once or after half the given delay. Each frame, Update then drives modifyTimeScale.
 * After the hold, StartZeroTimeScaleTimer switches the decrease phase to the increase phase.
 */
using UnityEngine;
using System.Collections;

public class BulletTime : MonoBehaviour
{
    // PARAMETERS
    [HideInInspector]
    public bool doBulletTime = false;

    private bool decreaseTimeScale;
    private bool increaseTimeScale;
    
    [HideInInspector]
    public float ZeroTimeScaleDuration = 0.3f;
    [HideInInspector]
       public float TimeScaleAdaptationSpeed = 0.05f;

    void Start()
    {
    }

    void Update()
    {
        if (doBulletTime)
        {
            modifyTimeScale();
        }
    }

    public void activateBulletTime(float speed, float duration, float delay = 0f)
    {
        TimeScaleAdaptationSpeed = speed;
        ZeroTimeScaleDuration = duration;

        Fabric.EventManager.Instance.PostEvent("SFX_Bullettime_Start", gameObject);

        // With a delay the slowdown starts after half of it.
        if (delay != 0)
        {
            StartCoroutine(waitForDelay(delay / 2));
        }
        else
        {
            // start decreasing timeScale
            decreaseTimeScale = true;
            doBulletTime = true;
        }
    }
    
    void modifyTimeScale()
    {
        // While the game is paused, both phases stay frozen at their current scale.
        if (Singleton<Game>.Instance.isPaused)
            return;
        if (decreaseTimeScale)
        {
            if (Time.timeScale > 0)
            {
                // Time.deltaTime is itself scaled by timeScale, so the slowdown decelerates as it
                // proceeds. At speed 0.05, scale 1 and a 0.02 s frame, the scale drops by 0.001.
                Time.timeScale = Time.timeScale - TimeScaleAdaptationSpeed * Time.deltaTime;
            }
            if(Time.timeScale<0.05f)
            {
                decreaseTimeScale = false;
                // The scale is clamped to 0.05 rather than 0, so the scaled timers and deltaTime
                // keep advancing.
                Time.timeScale = 0.05f;
                StartCoroutine(StartZeroTimeScaleTimer());
            }
        }

        if (increaseTimeScale)
        {
            if (Time.timeScale < 1)
            {
                Time.timeScale = Time.timeScale + TimeScaleAdaptationSpeed * Time.deltaTime;
            }
            else if(Time.timeScale > 1)
            {
                increaseTimeScale = false;
                Time.timeScale = 1.0f;
            }
        }

    }

    IEnumerator StartZeroTimeScaleTimer()
    {
        // WaitForSeconds counts scaled time, so a 0.3 s hold at scale 0.05 lasts about 6 real
        // seconds.
        yield return new WaitForSeconds(ZeroTimeScaleDuration);
        increaseTimeScale = true;
    }

    IEnumerator waitForDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        decreaseTimeScale = true;
        doBulletTime = true;
    }
}
