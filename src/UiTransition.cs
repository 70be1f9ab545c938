/*
 * Chapter title card that fades its children out on Exit, then deactivates itself and runs an
 * optional callback. Start gathers every fade, fade-text and delayed-entry component below it, and
 * Initialized sets the chapter number and title texts. Exit tells all of them to leave, giving the
 * fades 0.1 s less than exitCountdownValue. After the full exitCountdownValue the object is
 * deactivated, and then the callback from setActionOnFinish is invoked.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI; using System; public class UiTransition : MonoBehaviour {
    IEnumerator coroutine;
    List<UiFadeIn> fadeObjects = new List<UiFadeIn>();
    List<UiFadeInText> fadeTexts = new List<UiFadeInText>();
    List<delayedEntry> delayedObjects = new List<delayedEntry>();
    public Text chapterNumberText;
    public Text chapterTitle;

    public float exitCountdownValue = 1;

    private System.Action actionOnFinish;

    private void Start()
    {
        fadeObjects.AddRange(GetComponentsInChildren<UiFadeIn>());
        fadeTexts.AddRange(GetComponentsInChildren<UiFadeInText>());
        delayedObjects.AddRange(GetComponentsInChildren<delayedEntry>());
    }

    private void OnEnable()
    {
    }

    public void Initialized(int ChapterNumber, string title)
    {
        chapterNumberText.text = "- Chapter " + ChapterNumber + " -";
        chapterTitle.text = title;
    }

    public void Exit()
    {
        if (fadeObjects.Count > 0)
        {
            foreach (UiFadeIn u in fadeObjects)
            {
                // Fades get 0.1 s less than the countdown, for example 0.9 s for the default of 1,
                // so they can finish before the object is switched off.
                u.Exit(exitCountdownValue - 0.1f);
            }
        }
        if (fadeTexts.Count > 0)
        {
            foreach (UiFadeInText u in fadeTexts)
            {
                u.Exit();
            }
        }
        if (delayedObjects.Count > 0)
        {
            foreach (delayedEntry u in delayedObjects)
            {
                u.Exit();
            }
        }
        coroutine = exitCountdown(exitCountdownValue);
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Only one callback is kept; a later call replaces the earlier one.
    /// </summary>
    public void setActionOnFinish(System.Action finishFunction)
    {
        actionOnFinish = finishFunction;
    }

    private IEnumerator exitCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
        if (actionOnFinish != null)
        {
            actionOnFinish();
        }
    }
}
