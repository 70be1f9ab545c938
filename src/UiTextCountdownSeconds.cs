using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down whole seconds from startValue and shows each value with prefix and postfix.
/// </summary>
[RequireComponent(typeof(Text))]
public class UiTextCountdownSeconds : MonoBehaviour {

    public Text txt;
    public int startValue = 3;
    public string prefix;
    public string postfix;
    private Coroutine countDownCor;
    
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
        // Resumes with a one-second step only; the shown text stays where it was paused.
        countDownCor = StartCoroutine(countDown(1));
    }

    public void ResetCountdown()
    {
        txt = GetComponent<Text>();
        txt.text = prefix + startValue + postfix;
        countDownCor = StartCoroutine(countDown(startValue));
    }

    /// <summary>
    /// Each step waits one second, then starts a new coroutine for the rest and stores it, so
    /// PauseCountdown always stops the latest step. At zero it prints 0.
    /// </summary>
    private IEnumerator countDown(int time)
    {
        int t = 0;
        if (time > 0)
        {
            yield return new WaitForSeconds(1);
            time--;
            t = time;
            countDownCor = StartCoroutine(countDown(time));
        }
        txt.text = prefix + t + postfix;
    }
}
