/*
 * Animates a number in a Text from one value to another, with a tick sound and an optional suffix.
 * setValue and setValueSilent start from zero and begin counting after delay seconds through
 * enterCountdown; the silent version starts no tick and plays no end chime. setValueInstant shows
 * the value directly, and changeValue counts at once from the last goal to a new one. Update steps
 * currentValue toward goalValue each frame. When the two meet, it stops the tick and plays the
 * points sound unless the count was silent.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UiTextCountToValue : MonoBehaviour {

    private float currentValue = 0;
    private int displayValue;
    private int goalValue;
    private bool canCount;
    public Text text;
    public float delay = 0.5f;

    public float speed = 0.01f;

    public string endString = string.Empty;

    /// <summary>
    /// An extra per-frame step scaled from the gap at the start. It is 20% of the gap for delayed
    /// counts and the whole gap for changeValue.
    /// </summary>
    private float startValueDiff = 0f;
    private bool silently;
    /// <summary>
    /// Cleared when counting starts and set again once the goal is reached, so the end sounds play
    /// only once per count.
    /// </summary>
    private bool hasFinishedTicking = true;

    public void setValue(int value)
    {
        // Zero only resets the text; the goal and current values are left unchanged.
        if (value == 0)
        {
            resetText();
        }
        else
        {
            canCount = false;
            currentValue = 0;
            goalValue = value;
            text.text = 0 + endString;
            // currentValue has just been set to 0, so this is 20% of the goal; for example, 500
            // gives 100.
            startValueDiff = Mathf.Abs(goalValue - currentValue) * 0.2f;
            silently = false;
            StartCoroutine(enterCountdown(delay, true));
        }
    }

    public void setValueSilent(int value)
    {
        if (value == 0)
        {
            resetText();
        }
        else
        {
            canCount = false;
            currentValue = 0;
            goalValue = value;
            text.text = 0 + endString;
            startValueDiff = Mathf.Abs(goalValue - currentValue) * 0.2f;
            silently = true;
            StartCoroutine(enterCountdown(delay, false));
        }
    }

    public void setValueInstant(int value)
    {
        if (value == 0)
        {
            resetText();
        }
        else
        {
            canCount = false;
            currentValue = value;
            goalValue = value;
            text.text = value + endString;
        }
    }

    public void changeValue(int value)
    {
        // Counting continues from the previous goal, not from the number on screen.
        currentValue = goalValue;
        goalValue = value;
        canCount = true;
        hasFinishedTicking = false;
        startValueDiff = Mathf.Abs(goalValue - currentValue);
        silently = false;
        Singleton<AudioManager>.Instance.PlayUiSoundUntilStop((int) AUDIOCLIP.UITICK);
    }

    public void enableCounting()
    {
    }

    private void OnDisable()
    {
        Singleton<AudioManager>.Instance.StopUiSound(6);
    }

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    private void Update()
    {
        if (goalValue != currentValue && canCount)
        {
    
            float absDiff = Mathf.Abs(goalValue - currentValue);
            
            if (goalValue > currentValue)
            {
                // The step combines a fixed +1 per frame with terms that grow with the remaining
                // gap and the starting gap. From 0 to 500 with speed 0.01, startValueDiff 100 and
                // dt 0.016: 5^1.1 ≈ 5.87, times 40·0.016 ≈ 3.76, plus 1, plus 100/110·60·0.016 ≈
                // 0.87, plus 1.25, which is about 6.9 per frame at first.
                currentValue += Mathf.Pow((absDiff * speed), 1.1f) * 40 * Time.deltaTime + 1 + startValueDiff / 110 * 60 * Time.deltaTime + (absDiff) * speed * 0.25f;
                
                // Clamping keeps the display from overshooting and makes current equal goal, so
                // the finishing branch below runs.
                if (currentValue > goalValue)
                {
                    currentValue = goalValue;
                }
                displayValue = (int)currentValue;
                text.text = displayValue.ToString() + endString;
            }
            else if (goalValue < currentValue)
            {
                // Counting down uses 60 instead of 40 on the power term, so decreases run faster
                // than increases.
                currentValue -= Mathf.Pow((absDiff * speed), 1.1f) * 60 * Time.deltaTime + 1 + startValueDiff / 110 * 60 * Time.deltaTime + (absDiff) * speed * 0.25f;
                
                if (currentValue < goalValue)
                {
                    currentValue = goalValue;
                }
                displayValue = (int)currentValue;
                text.text = displayValue.ToString() + endString;
            }
        }

        if (goalValue == currentValue && !hasFinishedTicking)
        {
            hasFinishedTicking = true;
            Singleton<AudioManager>.Instance.StopUiSound((int) AUDIOCLIP.UITICK);
            if (!silently)
            {
                Singleton<AudioManager>.Instance.PlayUiSound((int) AUDIOCLIP.POINTS);
            }
        }
    }

    public void resetText()
    {
        text.text = 0 + endString;
    }

    private IEnumerator enterCountdown(float time, bool wSound)
    {
        yield return new WaitForSeconds(time);
        canCount = true;
        hasFinishedTicking = false;
        if(wSound)
        Singleton<AudioManager>.Instance.PlayUiSoundUntilStop((int)AUDIOCLIP.UITICK);
    }

}
