/*
 * Eases Time.timeScale toward a goal value in FixedUpdate and can schedule a return to normal
 * speed. Each setTimeScale overload sets the goal and the easing speed. The timed overloads cancel
 * the stored reset coroutine and start a new one, which waits and then sets the goal back to 1.
 * Time.fixedDeltaTime is kept at 0.02 × scale so physics steps follow the scale.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : Singleton<TimeManager> {
    private Player p;
    private float goalTimeScale = 1f;
    private float currentTimeScale =  1f;
    private float timeScaleChangeSpeed = 1f;
    public bool timeIsRunning;

    IEnumerator currentCoroutine;

    // Use this for initialization
    void Awake() {
        p = Singleton<Player>.Instance;
    }

    void FixedUpdate()
    {
        if (goalTimeScale != Time.timeScale)
        {
            if (currentTimeScale > goalTimeScale)
            {
                // The step grows with the remaining gap plus 0.2. Going from 1 to 0.2 at speed 1,
                // the first step is 0.02 × 1 × (0.8 + 0.2) × 3 = 0.06.
                currentTimeScale -= Time.fixedDeltaTime * timeScaleChangeSpeed * (Mathf.Abs(goalTimeScale - currentTimeScale) + 0.2f) * 3f;
            }
            else if (currentTimeScale < goalTimeScale)
            {
                currentTimeScale += Time.fixedDeltaTime * timeScaleChangeSpeed * (Mathf.Abs(goalTimeScale - currentTimeScale) + 0.2f) * 3f;
            }

            // Snaps to the goal when within 0.05 or outside 0 to 1. A goal above 1 is therefore
            // reached by jumping once the current value passes 1.
            if (Mathf.Abs(currentTimeScale - goalTimeScale) < 0.05f || currentTimeScale < 0f  || currentTimeScale > 1f)
            {
                currentTimeScale = goalTimeScale;
            }

            Time.timeScale = currentTimeScale;
            Time.fixedDeltaTime = currentTimeScale * 0.02f;
        }
    }

    public void setTimeScale(float scale, float speed)
    {
        // A goal outside 0 to 2 is ignored, but the speed is still applied. The one-argument
        // overload also accepts exactly 2.
        if (scale < 2f && scale > 0f)
        {
            goalTimeScale = scale;
        }
        timeScaleChangeSpeed = speed;
    }

    public void setTimeScale(float scale, float speed, float duration, float resetSpeedMultiplier)
    {
        stopCurrentCoroutine();

        if (scale < 2f && scale > 0f)
        {
            goalTimeScale = scale;
        }
        timeScaleChangeSpeed = speed;

        currentCoroutine = resetTime(scale, duration, speed, resetSpeedMultiplier);
        StartCoroutine(currentCoroutine);
        Debug.Log("SETTING TIME TO: " + scale + ", Goaltime is: " + goalTimeScale + " And current timescale is: " + Time.timeScale + "/" + currentTimeScale);
    }

    public void setTimeScale(float scale)
    {
        if (scale <= 2f && scale > 0f)
        {
            goalTimeScale = scale;
        }
        timeScaleChangeSpeed = 1f;
    }

    public void setTimeScale(float scale, bool instant, float duration, float resetSpeed)
    {
        stopCurrentCoroutine();

        if (scale < 2f && scale > 0f)
        {
            goalTimeScale = scale;
        }
        // This overload applies the scale at once instead of easing to it. Its reset coroutine
        // uses resetSpeed without a multiplier.
        currentTimeScale = goalTimeScale;
        Time.timeScale = goalTimeScale;
        Time.fixedDeltaTime = goalTimeScale * 0.02f;

        currentCoroutine = resetTime(scale, duration, resetSpeed);
        StartCoroutine(currentCoroutine);
    }

    private IEnumerator resetTime(float scale, float time, float speed, float resetSpeedMultiplier)
    {
        // WaitForSeconds counts scaled time. With scale 0.5 and time 2 it waits 1 scaled second,
        // about 2 real seconds while the scale stays at 0.5.
        yield return new WaitForSeconds(time * scale);
        setTimeScale(1f, speed * resetSpeedMultiplier);
        yield break;
    }

    private IEnumerator resetTime(float scale, float time, float speed)
    {
        yield return new WaitForSeconds(time * scale);
        setTimeScale(1f, speed);
        yield break;
    }

    private void stopCurrentCoroutine()
    {
        Debug.Log("Current coroutine is " + currentCoroutine + ". Stopping this now maybe");
        // Only the stored enumerator is stopped, so only the most recent reset remains pending.
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }
    }
}
