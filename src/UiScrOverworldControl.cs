/*
 * Drives the overworld screen, where the player steps through the sections held by
 * OverworldManager. Each step moves the camera and recomputes which navigation, play and store
 * buttons are shown. currentLevel indexes the sections list and stays between 0 and maxLevel,
 * which Awake sets from the list count. When the current section is an unpassed story section,
 * setButtons hides navigation and opens the story screen as an overlay. Update waits for that
 * screen to deactivate, then calls startLevel and showSettingsAndInfo, which clears the overlay
 * flag and recomputes the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiScrOverworldControl : UiScreen
{
    public int currentLevel = 0;
    /// <summary>
    /// This default holds only until Awake replaces it with the index of the last section; for
    /// example, 6 sections give 5.
    /// </summary>
    private int maxLevel = 5;

    public ButtonAnimationsWithDelay nextLevelBtn;
    public ButtonAnimationsWithDelay prevLevelBtn;
    public ButtonAnimationsWithDelay playLevelButton;
    public ButtonAnimationsWithDelay storeButton;
    public ButtonAnimationsWithDelay settingsButton;
    public CameraFollow cam;
    public OverworldSection currentOS;
    public UiScrStory storyScreen;
    /// <summary>
    /// True while the story overlay is open. While it is set, setButtons sends the navigation and
    /// play buttons out instead of choosing between them, and Update watches for the overlay to
    /// close.
    /// </summary>
    private bool isDisplayingOverlay;

    private void Awake()
    {
        // Starts on the first section, so currentOS matches currentLevel 0.
        currentOS = Singleton<OverworldManager>.Instance.sections[0];
        maxLevel = Singleton<OverworldManager>.Instance.sections.Count - 1;
    }

    protected override void SecondOnEnable()
    {
        setButtons();
    }

    private void setButtons()
    {
        // An unpassed story section takes over: both arrows leave and the story screen opens with
        // the section's entry text. The chapter shown is associatedLevel + 1, so associatedLevel 0
        // appears as 1, and false turns the hint off.
        if(currentOS != null && !currentOS.isSectionPassed() && currentOS.type == OverworldSection.sectionType.story)
        {
            nextLevelBtn.Exit();
            prevLevelBtn.Exit();
            storyScreen.gameObject.SetActive(true);
            storyScreen.Initialize(currentOS.associatedLevel + 1, currentOS.entryText, false);
            isDisplayingOverlay = true;
        }

        if (!isDisplayingOverlay)
        {
            if (currentLevel != maxLevel)
            {
                // Forward is offered only once the current section is passed, or when the section
                // is empty and has nothing to pass. At the last section it is hidden.
                if (currentOS.isSectionPassed() || currentOS.type == OverworldSection.sectionType.empty)
                {
                    nextLevelBtn.gameObject.SetActive(true);
                    nextLevelBtn.Enter();

                }
                else
                {
                    nextLevelBtn.Exit();
                }
            }
            else
            {
                nextLevelBtn.Exit();
            }


            // Back is offered on every section except the first.
            if (currentLevel != 0)
            {
                prevLevelBtn.gameObject.SetActive(true);
                prevLevelBtn.Enter();
            }
            else
            {
                prevLevelBtn.Exit();
            }

            // Play and store belong only to level sections. The store button is activated only
            // when currency is above zero, but Enter is called on it either way.
            if (currentOS.type == OverworldSection.sectionType.levelSection)
            {
                playLevelButton.gameObject.SetActive(true);
                playLevelButton.Enter();
                if(Singleton<MainManager>.Instance.getCurrency() > 0)
                {
                    storeButton.gameObject.SetActive(true);
                }
                storeButton.Enter();
            }
            else
            {
                playLevelButton.ExitAndDisable();
                if (storeButton.gameObject.activeInHierarchy)
                {
                    storeButton.ExitAndDisable();
                }
            }
        }
        else
        {
            nextLevelBtn.Exit();
            prevLevelBtn.Exit();
            playLevelButton.Exit();
        }

       
    }

    /// <summary>
    /// Moves one section forward in this order: camera snap, index bump, then OverworldManager
    /// moves to the section and returns it as the new currentOS. At the last section nothing moves,
    /// but the buttons are still recomputed.
    /// </summary>
    public void nextLevel()
    {
        if (currentLevel != maxLevel)
        {
            cam.snapToNextWorld();
            currentLevel++;
            currentOS = Singleton<OverworldManager>.Instance.snapToSection(currentLevel);
        }
        setButtons();
    }

    /// <summary>
    /// Mirrors nextLevel going backwards and stops at index 0.
    /// </summary>
    public void prevLevel()
    {
        if(currentLevel != 0)
        {
            cam.snapToPrevWorld();
            currentLevel--;
            currentOS = Singleton<OverworldManager>.Instance.snapToSection(currentLevel);
        }
        setButtons();
    }

    /// <summary>
    /// Runs once the story overlay has closed. It clears the overlay flag so setButtons picks
    /// buttons normally again.
    /// </summary>
    public void showSettingsAndInfo()
    {
        Debug.Log("Show normal overworld UI");
        isDisplayingOverlay = false;
        setButtons();
    }

    public void showSettingsTab()
    {

    }

    public void showPlayButton()
    {

    }

    public void hidePlayButton()
    {

    }
    
    private void Update()
    {
        // Once the story overlay opened by setButtons has closed, its section is passed.
        if (isDisplayingOverlay && !storyScreen.gameObject.activeSelf)
        {
            // startLevel runs once per overlay, because showSettingsAndInfo clears the flag in the
            // same frame.
            Singleton<OverworldManager>.Instance.startLevel();
            showSettingsAndInfo();
        }
    }
}
