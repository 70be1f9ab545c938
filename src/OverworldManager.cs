/*
 * Tracks which overworld section the player is on and passes movement, level entry and exit on to
 * the overworld player object. Sections are looked up by list index. levelCompleted treats a
 * section's ID as its index, so ID + 1 selects the next section. snapToSection moves the player
 * and updates currentSection in one step.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class OverworldManager : Singleton<OverworldManager> {

    private int snappedToSection;
    public List<OverworldSection> sections = new List<OverworldSection>();
    public OverworldPlayer overworldPlayer;
    public float sectionStep = 2f    ;

    private int storySectionsCompleted = 0;
    public OverworldSection currentSection;

    public int passedLevels = 0;

	// Use this for initialization
	void Start ()
    {
        currentSection = sections[0];
        foreach (OverworldSection s in sections)
            s.isPassed = false;
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    public void completeStorySection()
    {
        // A section counts as completed only when its ID is above the count so far, so replaying
        // an earlier section leaves the count unchanged.
        if (currentSection.ID > storySectionsCompleted)
        {
            storySectionsCompleted++;
        }
    }

    public OverworldSection snapToSection(int snappedTo)
    {
        snappedToSection = snappedTo;
        overworldPlayer.MoveToWorld(snappedTo);
        currentSection = sections[snappedTo];

        return currentSection;
    }

    public OverworldSection getSectionFromIndex(int index)
    {
        return sections[index];
    }


    /// <summary>
    /// Starts from one sectionStep. Each section before index then adds its offset factor times the
    /// step plus its xOffset, and the target section adds its own xOffset. With step 2 and one
    /// earlier section having factor 1 and xOffset 0.5, the result is 2 + 2.5 + the target's
    /// xOffset.
    /// </summary>
    public float getTotalDistanceToIndex(int index)
    {
        float val = sectionStep;
        foreach (OverworldSection os in sections.GetRange(0, index))
        {
            val += os.sectionOffsetFactor * sectionStep + os.xOffset;
            Debug.Log("Os.Xoffset = " + os.xOffset + ".  For os: " + os.ID);
        }
        val += sections[index].xOffset;
        return val;
    }


    public void startLevel()
    {
        // The section is marked passed before the type check, so story sections are passed even
        // though the player never enters a level for them.
        currentSection.passLevel();
        if (currentSection.type == OverworldSection.sectionType.story)
            return;
        overworldPlayer.enterLevel();
    }

    public void exitOverworld()
    {
        overworldPlayer.backToMain();
    }

    public void levelCompleted()
    {
        currentSection = sections[currentSection.ID + 1];
        completeStorySection();
    }


    public void enterOverworld()
    {
        overworldPlayer.enterOverworld(Singleton<MainManager>.Instance.getCurrentStoryProgress());
    }
}
