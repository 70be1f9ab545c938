/*
 * Displays a seconds countdown from startValue to 0 with a prefix and postfix. Each step is its
 * own coroutine: it records its value in timeLeft, waits one second, starts the next step with one
 * less, then writes that lower value. The step for zero writes 0 at once and ends the chain.
 * countDownCor holds the latest step started, so PauseCountdown stops the pending one and
 * ContinueCountdown restarts from timeLeft.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UiTextCountdownSeconds : MonoBehaviour {

    public Text txt;
    public int startValue = 3;
    public string prefix;
    public string postfix;
    private Coroutine countDownCor;
    private int timeLeft;
    
	private void OnEnable()
    {
        ResetCountdown();
    }

    public void PauseCountdown()
    {
        
        if (countDownCor != null)
        {
            StopCoroutine(countDownCor);
        }
    }

    public void ContinueCountdown()
    {
        // Resumes from the value shown when it was paused.
        countDownCor = StartCoroutine(countDown(timeLeft));
    }

    public void ResetCountdown()
    {
        PauseCountdown();
        txt = GetComponent<Text>();
        txt.text = prefix + startValue + postfix;
        countDownCor = StartCoroutine(countDown(startValue));
    }

    private IEnumerator countDown(int time)
    {
        timeLeft = time;
        int t = 0;
        if (time > 0)
        {
            yield return new WaitForSeconds(1);
            time--;
            t = time;
            // The next step runs up to its one-second wait before this step writes the text, so
            // the display updates once per second.
            countDownCor = StartCoroutine(countDown(time));
        }
        txt.text = prefix + t + postfix;
    }
}
