/*
 * Shows a chapter of story texts one at a time and closes itself with a fade. Initialize clears
 * earlier texts, clones the template once per string under the layout group, and shows only the
 * first, which fades in over 2 s after a 1 s delay. nextStoryText reveals the remaining texts in
 * order and disables the screen after the last one. Disable fades out, resumes the game through
 * PauseManager shortly before the fade ends, then destroys the clones and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiScrStory : UiScreen {

    public Text title;

    public UiFadeInText storyTextComponent;
    public VerticalLayoutGroup textContainer;
    public UiFadeInEverything fader;
    private int atStoryNumber;

    private List<UiFadeInText> InstantiatedStoryTexts= new List<UiFadeInText>();

    private bool showingHint;

    private void Awake()
    {
        fader = GetComponent<UiFadeInEverything>();
    }

    public void Initialize(int chapterNumber, List<string> texts, bool showHint)
    {
        showingHint = showHint;
        title.text = "Lost Note " + chapterNumber;
        destroyAllCurrentInfoTexts();

        atStoryNumber = 0;
        int i = 0;
        foreach (string s in texts)
        {
            // Clones are parented to the layout group, so they stack in the same order as texts.
            UiFadeInText comp = Instantiate(storyTextComponent, Vector3.zero, Quaternion.identity, textContainer.transform);
            comp.GetComponent<Text>().text = s;
            InstantiatedStoryTexts.Add(comp);

            if(i == 0)
            {
                comp.duration = 2f;
                comp.delay = 1f;
                comp.gameObject.SetActive(true);
            }
            else
            {
                comp.delay = 0f;
                comp.gameObject.SetActive(false);
            }
            i++;
        }
        // The container is hidden now and shown again one second later by reloadAfterOneSecond.
        reloadText();
    }

    /// <summary>
    /// Each call advances atStoryNumber. On the first text, a call made while it is still fading
    /// completes it at once; a call made after it has finished skips to index 1 and reveals that
    /// text in the same call by recursion. Later calls activate the text at atStoryNumber and then
    /// advance. With 3 texts, once the first is shown, three calls reveal texts 1 and 2 and then
    /// close the screen.
    /// </summary>
    public void nextStoryText()
    {
        if(atStoryNumber >= InstantiatedStoryTexts.Count)
        {
            Disable();
        }
        else if (atStoryNumber == 0)
        {
            if (InstantiatedStoryTexts[atStoryNumber].isFading)
            {
                InstantiatedStoryTexts[atStoryNumber].forceEnable();
            }
            else
            {
                atStoryNumber++;
                nextStoryText();
                // Returning here skips the sound, because the recursive call has already played
                // it.
                return;
            }
        }
        else
        {
            InstantiatedStoryTexts[atStoryNumber].gameObject.SetActive(true);
            atStoryNumber++;          
        }
        Singleton<AudioManager>.Instance.PlayUiSound((int)AUDIOCLIP.BUTTON_PRESS2);
    }

    public void Disable()
    {
        fader.fadeOut(0.35f);
        StartCoroutine(DisableAfterFading(0.35f));
    }

    private void reloadText()
    {
        Debug.Log("RELOADING TEXT");
        textContainer.gameObject.SetActive(false);
        StartCoroutine(reloadAfterOneSecond(1f));
    }

    private IEnumerator reloadAfterOneSecond(float time)
    {
        yield return new WaitForSeconds(time);
        textContainer.gameObject.SetActive(true);
    }

    private IEnumerator DisableAfterFading(float time)
    {
        // Resume fires 0.1 s before the fade time has passed, and cleanup follows once the full
        // time has elapsed.
        yield return new WaitForSeconds(time - 0.1f);
        Singleton<PauseManager>.Instance.Resume();
        yield return new WaitForSeconds(0.1f);
        destroyAllCurrentInfoTexts();
        Debug.Log("DISABLING STORY");
        gameObject.SetActive(false);
    }

    private void destroyAllCurrentInfoTexts()
    {
        if(InstantiatedStoryTexts.Count > 0)
        {
            foreach(UiFadeInText t in InstantiatedStoryTexts)
            {
                Destroy(t.gameObject);
            }
        }
        // A fresh list replaces the old one after its clones are destroyed.
        InstantiatedStoryTexts = new List<UiFadeInText>();
    }
}
