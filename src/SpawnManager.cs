/*
 * Spawns level sections below a falling player and keeps the run's score. Update spawns a section
 * whenever the player is less than 5 units above newSpawnPoint, and each new section moves
 * newSpawnPoint down by its own length. In the infinite state, rules choose between filler,
 * random, powerup and story-part sections. In the level state, a fixed list from an
 * OverworldSectionLevel is spawned in order, and then the state falls back to infinite. The
 * loadLevel overloads swap the pool if needed and call Reset; loadLevelAsPart only switches the
 * list inside the current run.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnManager : Singleton<SpawnManager> {
    public List<LevelContainer> levels;
    public LevelContainer currentLevel;
    public int currentLevelID;

    public List<OverworldSectionLevel> storyLevels;

    public enum spawnerState { infinite, level }
    public Player player;
    public Pool spawnPool;
    private int spawnedSections = 0;
    public float score = 0;
    public CameraFollow cam;

    /// <summary>
    /// These two flags space out the hard sections: a random section is only chosen when the
    /// previous section was neither busy nor a buffer.
    /// </summary>
    private bool prevSectionWasBusy = false;
    private bool prevSectionWasBuffer = false;

    public spawnerState spawnState;

    public Transform backdropParent;

    public Powerup[] powerUps;
    public List<Powerup> unlockedPowerUps;
    /// <summary>
    /// Sum of spawnChance over unlockedPowerUps, used as the upper bound of the weighted powerup
    /// roll.
    /// </summary>
    private int totalPowerUpChance;

    public bool isBossActive;

    public float lastPlayerPos;

    private bool isTutorialMode = false;
    private bool hasSpawnedTutorial = false;
    private OverworldSectionLevel currentOSLevel;
    private bool hasSpawnedCollectablePart = false;
    /// <summary>
    /// Index into sectionsToSpawn for the level state, while spawnedSections counts every section
    /// in the run.
    /// </summary>
    private int spawnedSectionsForLevel = 0;

	// Use this for initialization
	void Start ()
    {
        newSpawnPoint = 1.6f;
        spawnedSections = 0;
        prevSectionWasBusy = false;
        prevSectionWasBuffer = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // At most one section is spawned per frame.
        if (player.transform.position.y < (newSpawnPoint + 5f))
        {
            spawnNextSection();
        }

        if (player.state == Player.State.Normal)
            score += (player.transform.position.y - lastPlayerPos) * -10f * player.playerScoreMultiplier();


        Singleton<UIManager>.Instance.scrInGame.setScore((int)score);
        lastPlayerPos = player.transform.position.y;

    }

    public bool loadLevel(int levelIndex)
    {
        Singleton<Player>.Instance.currentLvl = levelIndex;
        isTutorialMode = !Singleton<MainManager>.Instance.hasPlayedBefore(levelIndex);
        if (loadSpawnPool(levelIndex))
        {
            spawnState = spawnerState.infinite;
            // Reset recomputes isTutorialMode from currentLevel.id, which replaces the value set
            // above.
            Reset();
            return true;
        }
        return false;
    }

    public void completeTutorial()
    {
        Debug.Log("TUTORIAL IS COMPLETED TJOHO");
        isTutorialMode = false;
        Singleton<MainManager>.Instance.CompletedLevelProgress(currentLevel.id);
    }

    public bool loadLevel(int levelIndex, OverworldSectionLevel level)
    {
        
        if (loadSpawnPool(levelIndex))
        {
            spawnedSectionsForLevel = 0;
            currentOSLevel = level;
            currentLevelID = level.ID;
            spawnState = spawnerState.level;
            sectionsToSpawn = level.extendedLevelSectionList;

            Reset();

            return true;
        }
        return false;
    }

    public void loadLevelAsPart(OverworldSectionLevel level)
    {
        // Unlike loadLevel, this does not reset the run or change currentLevelID, and
        // spawnedSections keeps counting, so the level's fixed sections continue the current run.
        spawnedSectionsForLevel = 0;
        currentOSLevel = level;
        spawnState = spawnerState.level;
        sectionsToSpawn = level.extendedLevelSectionList;
    }

    public void displayLevelStory(bool isFirstWindow)
    {
        if (spawnState == spawnerState.infinite)
            return;

        Debug.Log("Trying to display level story for lvl " + currentLevel.id);
        Singleton<UIManager>.Instance.scrStory.gameObject.SetActive(true);
        // The level number shown is associatedLevel + 1.
        Singleton<UIManager>.Instance.scrStory.Initialize(currentOSLevel.associatedLevel + 1, currentOSLevel.entryText, isFirstWindow);
    }

    public void updatePauseWithValues()
    {
        if (Singleton<UIManager>.Instance.scrPause.isActiveAndEnabled)
        {
            Singleton<UIManager>.Instance.scrPause.setValues((int)score, player.getCurrency());
        }
    }

    private bool loadSpawnPool(int levelIndex)
    {
        if (levelIndex >= levels.Count)
        {
            Debug.LogWarning("No level with this index, check what you are loading");
            return false;
        }
        // The pool is only rebuilt when a different container is chosen. The old pool object is
        // destroyed, the new one is created at the origin, and the camera background colour is
        // updated.
        if (currentLevel != levels[levelIndex])
        {
            Destroy(spawnPool.gameObject);
            currentLevel = levels[levelIndex];
            spawnPool = Instantiate(currentLevel.spawnPool, Vector3.zero, Quaternion.identity);
            spawnPool.transform.position = Vector2.zero;
            Singleton<GamePlayManager>.Instance.mainCamera.cam.backgroundColor = currentLevel.BackgroundColor;
        }

        return true;

    }

    /// <summary>
    /// Y coordinate where the top of the next section goes. It starts at 1.6 and only decreases
    /// during a run.
    /// </summary>
    float newSpawnPoint = 1.6f;
    /// <summary>
    /// A powerup section appears every this many sections. setUnlockedPowerups recomputes the
    /// value.
    /// </summary>
    private int comboSpawnFreq = 85;

    List<OverworldSectionLevel.extendedLevelSection> sectionsToSpawn = new List<OverworldSectionLevel.extendedLevelSection>();

    private void spawnNextSection()
    {
        Section newsection;

        if (spawnState == spawnerState.infinite)
        {
            // A story part is tried only on sections 17, 34, 51 and so on, once per run. A random
            // roll must pass spawnChanceMultiplier, and spawnedSections must reach
            // progressRequirement + 16. With a requirement of 10 the run needs 26 sections, so the
            // first eligible section is 34.
            if(spawnedSections > 16 && spawnedSections % 17 == 0 && !hasSpawnedCollectablePart && currentLevel != null)
            {
                int nextStoryChapter = Singleton<MainManager>.Instance.getCurrentStoryProgress();
                Debug.Log("Next story chapter is: " + nextStoryChapter);
                OverworldSectionLevel foundSection = currentLevel.StoryParts.Where(x => x.spawnablePieceForStory == nextStoryChapter).FirstOrDefault();
                if(foundSection != null)
                {
                    if(foundSection.spawnChanceMultiplier >= UnityEngine.Random.Range(0f,1f) && foundSection.progressRequirement + 16 <= spawnedSections)
                    {
                        // Switches to the level state, then calls itself so that this call still
                        // spawns a section, now taken from the part's list.
                        loadLevelAsPart(foundSection);
                        prevSectionWasBusy = true;
                        prevSectionWasBuffer = false;
                        hasSpawnedCollectablePart = true;
                        spawnNextSection();
                        return;
                    }
                }

            }
            // In tutorial mode the first four sections are filler, and then the tutorial list
            // takes over. hasSpawnedTutorial stops it from starting again.
            if (isTutorialMode && !hasSpawnedTutorial && currentLevel.StartTutorial != null)
            {
                if(spawnedSections < 4)
                {
                    newsection = spawnPool.spawnSpecificGo(0, new Vector2(0f, newSpawnPoint), 0f); // Start of level.
                    prevSectionWasBusy = false;
                }
                else
                {
                    loadLevelAsPart(currentLevel.StartTutorial);
                    spawnNextSection();
                    return;
                }
            }
            else
            {
                // The first nine sections of a run are filler with index 0, and so is every
                // section while a boss is active.
                if (spawnedSections < 9)
                {
                    newsection = spawnPool.spawnSpecificGo(0, new Vector2(0f, newSpawnPoint), 0f); // Start of level.
                    prevSectionWasBusy = false;
                    prevSectionWasBuffer = false;
                }
                else if (isBossActive)
                {
                    newsection = spawnPool.spawnSpecificGo(0, new Vector2(0f, newSpawnPoint), 0f); // Start of level.
                    prevSectionWasBusy = false;
                }
                else
                {
                    // A random 0 to 10 value plus an integer-divided ramp. For currentLevelID 2
                    // the divisor is 36, so at 72 sections the value gains 2, and passing 6.3 then
                    // needs a raw roll above 4.3.
                    float ran = Random.Range(0f, 10f) + spawnedSections / (60 - currentLevelID * 12);
                    // Every [var] section, spawn a powerup.
                    if (spawnedSections % comboSpawnFreq == 0 && spawnedSections > 11)
                    {
                        // A powerup section is filler with a powerup placed 0.4 below its top.
                        // Both flags are set so that the next section is not random. An already
                        // active powerup is not moved.
                        newsection = spawnPool.spawnSpecificGo(0, new Vector2(0f, newSpawnPoint), 0f); // Start of level.
                        prevSectionWasBusy = true;
                        prevSectionWasBuffer = true;
                        Debug.Log("Spawning powerup-section!");
                        Powerup p = spawnRandomPowerup();
                        if (!p.gameObject.activeInHierarchy)
                        {
                            p.gameObject.SetActive(true);
                            p.transform.position = new Vector2(0f, newSpawnPoint - 0.4f);
                        }
                    }
                    else if (!prevSectionWasBusy && !prevSectionWasBuffer && ran > 6.3f)
                    {
                        Debug.Log("Spawning random-section!");
                        newsection = spawnPool.spawnRandomGo(new Vector2(0f, newSpawnPoint), Mathf.Abs(player.transform.position.y), spawnedSections);
                        prevSectionWasBusy = true;

                        // Integer division inside the range: below 20 sections the range is 0 to
                        // 0, so a buffer always follows. At 40 sections the range is 0 to 2,
                        // giving roughly even odds.
                        if (Random.Range(0f, (float)(spawnedSections / 20)) < 1f)
                            prevSectionWasBuffer = true;

                    }
                    else
                    {

                        Debug.Log("Spawning idle-section!");
                        newsection = spawnPool.spawnSpecificGo(0, new Vector2(0f, newSpawnPoint), 0f);
                        // Traced: after a buffered random section, the next idle section keeps the
                        // buffer and the one after clears it. A buffered random section is
                        // therefore followed by at least two idle sections, and an unbuffered one
                        // by one.
                        if (!prevSectionWasBusy)
                            prevSectionWasBuffer = false;

                        prevSectionWasBusy = false;
                    }
                }
            }
            
            spawnedSections++;
            // The next section starts at the bottom of this one, so sections tile downward.
            newSpawnPoint = newsection.transform.position.y - newsection.length;
        }
        else if(spawnState == spawnerState.level)
        {
            if (sectionsToSpawn.Count > spawnedSectionsForLevel)
            {
                // spawnedSections counts the whole run, so a story part that starts mid-run skips
                // this filler and spawns straight from its list.
                if (spawnedSections < 4)
                {
                    newsection = spawnPool.spawnSpecificGo(0, new Vector2(0f, newSpawnPoint), 0f); // Start of level.
                    prevSectionWasBusy = false;
                }
                else
                {

                    OverworldSectionLevel.extendedLevelSection so = sectionsToSpawn[spawnedSectionsForLevel];

                    newsection = spawnPool.spawnSpecificGo(so.id, new Vector2(0f, newSpawnPoint), Mathf.Abs(player.transform.position.y), so.flipped, so.currencySpawn, so.flyingEnemySpawn, so.wallEnemySpawn, so.flyingEnemySpawnIndex, so.wallEnemySpawnIndex);
                    spawnedSectionsForLevel++;
                }
                spawnedSections++;
                newSpawnPoint = newsection.transform.position.y - newsection.length;
            }
            else
            {
                
                // When the list is used up, the tutorial is completed if it was active. The state
                // returns to infinite with the busy flag set, so the next section is not random,
                // and the method calls itself to spawn a section this frame.
                if (isTutorialMode)
                {
                    hasSpawnedTutorial = true;
                    completeTutorial();
                }
                Debug.Log("SPAWNED ALL LEVEL-SPAWNS");



                spawnState = spawnerState.infinite;
                prevSectionWasBusy = true;
                spawnNextSection();
            }
        }
        else
        {
            Debug.LogError("NO STATE FOR SPAWNMANAGER WTF");
            newsection = spawnPool.spawnRandomGo(new Vector2(0f, newSpawnPoint), Mathf.Abs(player.transform.position.y), spawnedSections);
            spawnedSections++;
            newSpawnPoint = newsection.transform.position.y - newsection.length;
        }
    }

    public void Reset()
    {
        isBossActive = false;
        hasSpawnedTutorial = false;
        hasSpawnedCollectablePart = false;
        newSpawnPoint = 1.6f;
        spawnedSections = 0;
        // Pool, camera, score and player are cleared before the powerups are rebuilt. The in-game
        // UI is told whether the run is a fixed level.
        spawnPool.despawnAll();
        cam.reset();
        score = 0f;
        lastPlayerPos = 0f;
        player.resetRun();

        setBackdrop(currentLevel.Backdrop);

        setUnlockedPowerups();

        isTutorialMode = !Singleton<MainManager>.Instance.hasPlayedBefore(currentLevel.id);

        Singleton<UIManager>.Instance.scrInGame.Reset(spawnState == spawnerState.level);
    }

    private void setBackdrop(GameObject BG)
    {
        Vector2 offset = Vector2.zero;
        // The old backdrop is destroyed only when a new one is given. A null backdrop keeps the
        // current one.
        if(BG != null)
        {

            foreach (Transform child in backdropParent.transform)
            {
                Destroy(child.gameObject);
            }

            GameObject newBG = Instantiate(BG, offset, Quaternion.identity, backdropParent) as GameObject;
        }
    }

    

    public void addKill(int levelOfKill)
    {
        score += getScoreFromEnemyValueLevel(levelOfKill);
        Singleton<UIManager>.Instance.scrInGame.setScoreFlash();
    }

    public void addBonusKillScore(int levelOfKill)
    {
        score += getScoreFromEnemyValueLevel(levelOfKill);
    }

    /// <summary>
    /// Kill levels 1 to 4 give 50, 100, 200 and 500 points. Any other level gives 0.
    /// </summary>
    public int getScoreFromEnemyValueLevel(int levelOfKill)
    {
        switch (levelOfKill)
        {
            case 1:
                return 50;
            case 2:
                return 100;
            case 3:
                return 200;
            case 4:
                return 500;
            default:
                return 0;
                
        }
    }

    public int addComboScore(int combo, List<Enemy> comboEnemies)
    {
        float addition = 0f;
        foreach(Enemy e in comboEnemies)
        {
            // Each enemy adds combo × 10% of its kill score. For combo 3 with two level-2 enemies:
            // 2 × 0.3 × 100 = 60.
            addition += combo * 0.1f * getScoreFromEnemyValueLevel(e.killValueLevel); 
        }

        score += addition;
        Singleton<UIManager>.Instance.scrInGame.setScoreFlash();
        return (int)addition;
    }

    private void setUnlockedPowerups()
    {
        unlockedPowerUps = powerUps.Where(p => p.isUnlockedAsStandard).ToList();

        Unlock[] usedPowerupUnlocks = Singleton<UnlockManager>.Instance.getUnlocks().Where(u => u.isPowerup && Singleton<UnlockManager>.Instance.isUsed(u.id)).ToArray();

        foreach (Unlock u in usedPowerupUnlocks)
        {
            // powerupID is an index into powerUps.
            unlockedPowerUps.Add(powerUps[u.powerupID]);
        }

        calculateTotalPowerupChance();


        // With four powerups: 85 / 1.6 = 53.125, truncated to 53.
        comboSpawnFreq = (int)((float)(85 / (1f + 0.15f * unlockedPowerUps.Count)));
    }

    private void calculateTotalPowerupChance()
    {
        totalPowerUpChance = 0;
        if (unlockedPowerUps == null || unlockedPowerUps.Count < 1)
            return;

        foreach (Powerup p in unlockedPowerUps)
        {
            totalPowerUpChance += p.spawnChance;
            // Unlocked powerups are deactivated so that the activeInHierarchy check in
            // spawnNextSection will place them.
            p.gameObject.SetActive(false);
        }

        Debug.Log("Total powerup chance is: " + totalPowerUpChance);
    }

    private Powerup spawnRandomPowerup()
    {
        // The integer Range excludes the maximum, so the roll runs from 1 to the total. With
        // chances 3 and 1, a roll of 4 picks the second powerup. When nothing matches, for example
        // with a total of 0, the first unlocked powerup is returned.
        int random = Random.Range(1, totalPowerUpChance + 1);
        int i = 0;
        foreach (Powerup p in unlockedPowerUps)
        {
            i += p.spawnChance;
            Debug.Log("Trying to spawn: " + p.gameObject.name + ", i is " + i + " and r is: " + random);
            if(i >= random)
            {
                return p;
            }
        }
        Debug.LogError("Couldnt fine powerup to spawn, so spawning heart instead.");

        return unlockedPowerUps[0];
        
    }

    public Powerup getPowerup(int id)
    {
        return powerUps[id];
    }

    public void bossHasSpawned()
    {
        isBossActive = true;
    }

    public void bossHasDied()
    {
        isBossActive = false;
    }
}
