/*
 * Keeps the player's settings, currency, challenge state, level unlocks, ads flag, story progress
 * and tutorial flags in PlayerPrefs under fixed string keys. Settings are mirrored in public
 * fields, loaded in Awake and written back together by setSettings; every other value is read from
 * or written to PlayerPrefs on each call. Start hands a saved challenge back to
 * DailyChallengeManager. saveCurrentChallenge writes the four challenge keys and
 * completeCurrentChallenge deletes them, while the challenge date keeps its own key. Collectable
 * flags combine story progress with SpawnManager's level list.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The save data, kept in PlayerPrefs.
/// </summary>
public class MainManager : Singleton<MainManager> {
    public bool settingMusic = true;
    public bool settingSound = true;
    public bool settingBattery = false;

    private void Awake() {
        // Unset keys give the defaults, with music and sound on and battery off; only a stored 1
        // reads as true.
        settingMusic = PlayerPrefs.GetInt("settingMusic", 1) == 1;
        settingSound = PlayerPrefs.GetInt("settingSound", 1) == 1;
        settingBattery = PlayerPrefs.GetInt("settingBattery", 0) == 1;
    }

    private void Start() {
        // A challenge saved before the restart is handed back, progress included.
        if (PlayerPrefs.HasKey("challengeType")) {
            // Only challengeType is checked; any of the other three keys that is absent reads as
            // 0, so a missing challengeSingle gives false.
            Singleton<DailyChallengeManager>.Instance.loadChallenge(PlayerPrefs.GetInt("challengeVal"), PlayerPrefs.GetInt("challengeType"),
                PlayerPrefs.GetInt("challengeProgress"), PlayerPrefs.GetInt("challengeSingle") == 1);
        }
    }

    public int getCurrency() {
        return PlayerPrefs.GetInt("currency", 0);
    }

    public void addCurrencyAsReward(int amount) {
        PlayerPrefs.SetInt("currency", getCurrency() + amount);
    }

    public void spendCurrency(int amount) {
        // Callers must check the balance first; there is no floor at zero, so 10 - 15 stores -5.
        PlayerPrefs.SetInt("currency", getCurrency() - amount);
    }

    /// <summary>
    /// With no challenge date saved, the last challenge was long ago.
    /// </summary>
    public DateTime getLastChallengeDate() {
        // The date is the tick count stored as a decimal string; the rebuilt DateTime has
        // unspecified Kind.
        return PlayerPrefs.HasKey("challengeDate") ? new DateTime(long.Parse(PlayerPrefs.GetString("challengeDate"))) : DateTime.MinValue;
    }

    public void setTimeForChallenge(DateTime time) {
        PlayerPrefs.SetString("challengeDate", time.Ticks.ToString());
    }

    public void saveCurrentChallenge(int val, int type, int completion, bool single) {
        PlayerPrefs.SetInt("challengeVal", val);
        PlayerPrefs.SetInt("challengeType", type);
        PlayerPrefs.SetInt("challengeProgress", completion);
        PlayerPrefs.SetInt("challengeSingle", single ? 1 : 0);
    }

    public void saveCurrentChallengeProgress(int progress) {
        PlayerPrefs.SetInt("challengeProgress", progress);
    }

    public void completeCurrentChallenge() {
        // Removing challengeType is what stops Start from reloading the challenge; challengeDate
        // is left in place.
        PlayerPrefs.DeleteKey("challengeVal");
        PlayerPrefs.DeleteKey("challengeType");
        PlayerPrefs.DeleteKey("challengeProgress");
        PlayerPrefs.DeleteKey("challengeSingle");
    }

    public bool isLevelUnlocked(int level) {
        // Level 0 counts as unlocked with no key saved.
        return level == 0 || PlayerPrefs.GetInt("levelUnlocked" + level, 0) == 1;
    }

    /// <summary>
    /// The store's level purchases pass false for both flags; nothing else reads them.
    /// </summary>
    public void UnlockLevel(int level, bool withCurrency, bool showInfo) {
        PlayerPrefs.SetInt("levelUnlocked" + level, 1);
    }

    public void disableAds() {
        PlayerPrefs.SetInt("adsDisabled", 1);
    }

    public bool areAdsDisabled() {
        return PlayerPrefs.GetInt("adsDisabled", 0) == 1;
    }

    public int getCurrentStoryProgress() {
        return PlayerPrefs.GetInt("storyProgress", 0);
    }

    public bool hasPlayedBefore(int level) {
        return PlayerPrefs.GetInt("tutorialDone" + level, 0) == 1;
    }

    public void CompletedLevelProgress(int level) {
        PlayerPrefs.SetInt("tutorialDone" + level, 1);
    }

    /// <summary>
    /// One flag per story part of the level: taken once the story progress has passed its piece.
    /// </summary>
    public bool[] getCollectableTakenForLevel(int levelId) {
        LevelContainer level = Singleton<SpawnManager>.Instance.levels.FirstOrDefault(l => l.id == levelId);
        if (level == null) {
            return new bool[0];
        }
        // The comparison is strictly below: with story progress 3, parts at 1, 3 and 5 give true,
        // false, false; an unknown level id gives an empty array.
        return level.StoryParts.Select(p => p.spawnablePieceForStory < getCurrentStoryProgress()).ToArray();
    }

    public void setSettings(bool music, bool sound, bool battery) {
        settingMusic = music;
        settingSound = sound;
        settingBattery = battery;
        PlayerPrefs.SetInt("settingMusic", music ? 1 : 0);
        PlayerPrefs.SetInt("settingSound", sound ? 1 : 0);
        PlayerPrefs.SetInt("settingBattery", battery ? 1 : 0);
    }
}
