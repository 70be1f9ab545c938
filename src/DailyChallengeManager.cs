/*
 * Keeps one daily challenge at a time: it generates random ones, tracks progress from round
 * results and pays the reward. A new challenge may be requested only when the stored challenge
 * date is at least 20 hours away from now. Creating or completing a challenge resets that date
 * through MainManager, which also stores the challenge parameters and progress. loadChallenge
 * rebuilds a saved challenge from the same parameters. submitToChallenge picks the statistic
 * matching the challenge type and returns the reward only on the round that completes the
 * challenge.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Analytics;

public class DailyChallengeManager : Singleton<DailyChallengeManager> {
    [Serializable]
    public class DailyChallenge {
        /// <summary>
        /// When true the target must be reached within one submitted round; otherwise submissions
        /// accumulate.
        /// </summary>
        public bool singleRound = false;
        public ChallengeType type = ChallengeType.getScore;
        /// <summary>
        /// Target the progress must reach; newChallenge fills it with a value derived from the
        /// difficulty.
        /// </summary>
        public int completionValue = 10;
        public int reward = 50;

        public DailyChallenge(ChallengeType t, int cv, bool sr, int rewardVal) {
            type = t;
            completionValue = cv;
            singleRound = sr;
            reward = rewardVal;
        }

        /// <summary>
        /// Builds a sentence from type, target and scope, e.g. kills with target 75 and no
        /// single-round flag gives "Kill 75 enemies.".
        /// </summary>
        public string Description() {
            string s = string.Empty;

            if (type == ChallengeType.getEnemyKills) {
                s += "Kill " + completionValue + " enemies";
            } else if (type == ChallengeType.getCombo) {
                s += "Get a combo of " + completionValue;
            } else if (type == ChallengeType.getScore) {
                s += "Get a score of " + completionValue;
            }

            if (singleRound) {
                s += " in a single round";
            }

            return s + ".";
        }
    }

    public enum ChallengeType {
        getEnemyKills,
        getCombo,
        getScore,
    }

    public DailyChallengeManager.DailyChallenge currentChallenge;
    /// <summary>
    /// Progress toward completionValue: the running sum for accumulating challenges, or the best
    /// single round otherwise.
    /// </summary>
    private int currentValue;

    private DateTime LastTimeChallenged;

    public DailyChallengeManager.DailyChallenge getCurrentChallenge() {
        if (currentChallenge == null) {
            return null;
        }

        // A target of zero is treated like no challenge, so submissions and the panel ignore it.
        if(currentChallenge.completionValue == 0) {
            return null;
        }

        return currentChallenge;
    }

    public int getProgress() {
        return currentValue;
    }

    public bool requestNewChallenge() {
        bool b = canRequestNewChallenge();
        if (b) {
            newRandomChallenge();
            //SEND EVENT
            Analytics.CustomEvent("NewDailyChallenge", new Dictionary<string, object> {
                { "ChallengeType", currentChallenge.type.ToString() }
            });
        }
        return b;
    }

    public bool canRequestNewChallenge() {
        System.DateTime time = System.DateTime.Now;
        LastTimeChallenged = Singleton<MainManager>.Instance.getLastChallengeDate();

        TimeSpan diff = time.Subtract(LastTimeChallenged).Duration();
        // Duration makes the gap absolute, so a stored date in the future counts too; any gap of
        // 20 hours or more allows a request.
        if (diff.Days >= 1 || diff.Hours >= 20) {
            return true;
        }
        else {
            Debug.Log("New challenge not accepted... Latest was: " + Singleton<MainManager>.Instance.getLastChallengeDate());
            return false;
        }
    }

    public void loadChallenge(int val, int type, int completion, bool single) {
        Debug.Log("Loading challenge of type " + type + ". Progress is: " + completion);
        newChallenge(val, type, completion, single);
    }

    private void newRandomChallenge() {
        // Integer Random.Range excludes its upper bound, so type is 1, 2 or 3.
        int type = UnityEngine.Random.Range(1, 4);
        int maxVal = Singleton<MainManager>.Instance.isLevelUnlocked(2) ? 10 : 5;
        // val is 2 to 4, or 2 to 9 once level 2 is unlocked.
        int val = UnityEngine.Random.Range(2, maxVal);
        // Either 0 or 1, so single-round is an even chance.
        bool singleRound = UnityEngine.Random.Range(0, 2) >= 1 ? true : false;
        newChallenge(val, type, 0, singleRound);

        Singleton<MainManager>.Instance.setTimeForChallenge(System.DateTime.Now);

        // An exception while refreshing the button is logged instead of leaving
        // requestNewChallenge.
        try {
            UiDailyChallengeButton b = FindObjectOfType<UiDailyChallengeButton>();

            if (b != null) {
                b.setChallengeProgress();
            }
        } catch {
            Debug.LogError("NO DAILY CHALLENGE BUTTON");
        }
    }

    /// <summary>
    /// Maps type 1 to score, 2 to kills and anything else to combo, which is forced to
    /// single-round. Target is val*500 for score, val*5 for kills and val*2 for combo, times 5 when
    /// accumulating; reward is val*25. E.g. type 2, val 3, accumulating: target 15*5 = 75, reward
    /// 75. The raw parameters are saved, so loading recomputes the same challenge.
    /// </summary>
    private void newChallenge(int val, int type, int completion, bool isSingle) {
        currentValue = 0;
        int rewardCurrency = 1000;

        ChallengeType t = ChallengeType.getScore;
        if (type == 1) {
            t = ChallengeType.getScore;
            rewardCurrency = val * 500;
        } else if (type == 2) {
            t = ChallengeType.getEnemyKills;
            rewardCurrency = val * 5;
        } else {
            t = ChallengeType.getCombo;
            rewardCurrency = val * 2;
            isSingle = true;
        }


        if (!isSingle) {
            rewardCurrency *= 5;
        }

        currentChallenge = new DailyChallenge(t, rewardCurrency, isSingle, val * 25);
        // Set after construction so a loaded challenge resumes at its saved progress instead of 0.
        currentValue = completion;

        Singleton<MainManager>.Instance.saveCurrentChallenge(val, type, completion, isSingle);
    }

    /// <summary>
    /// Gets the results from a round and adds the counters to the daily challenge
    /// </summary>
    /// <param name="Score"></param>
    /// <param name="Kills"></param>
    /// <param name="Combo"></param>
    public int submitToChallenge(int Score, int Kills, int Combo) {
        int reward = 0;

        if (getCurrentChallenge() == null) {
            return 0;
        }

        Debug.Log("Submitting values: Score -> " + Score + ", Kills -> " + Kills + ", Combo -> " + Combo);

        switch (currentChallenge.type) {
            case ChallengeType.getCombo:
                reward = addValueToCurrentChallenge(Combo);
                break;

            case ChallengeType.getEnemyKills:
                reward = addValueToCurrentChallenge(Kills);
                break;

            case ChallengeType.getScore:
                reward = addValueToCurrentChallenge(Score);
                break;
        }

        return reward;
    }

    /// <summary>
    /// Adds a value towards the completion of the current challenge
    /// </summary>
    /// <param name="val"></param>
    /// <returns>Returns the reward if the challenge was completed, 0 otherwise</returns>
    private int addValueToCurrentChallenge(int val) {
        if (getCurrentChallenge() == null) {
            return 0;
        }

        // Only one round reaching the target completes a single-round challenge; a lower value
        // just raises the stored best, which this branch does not save.
        if (currentChallenge.singleRound) {
            //check if entire value was passed
            if (val >= currentChallenge.completionValue) {
                return completeChallenge();
            } else {
                //check if new high
                if (currentValue < val) {
                    currentValue = val;
                }
            }
        } else {
            //accumulate
            currentValue += val;
            // Accumulating challenges add every submission and save the running total until it
            // reaches the target.
            if (currentValue >= currentChallenge.completionValue) {
                return completeChallenge();
            } else {
                Singleton<MainManager>.Instance.saveCurrentChallengeProgress(currentValue);
            }
        }

        return 0;
    }

    /// <summary>
    /// Pays the reward and records completion. It stamps the challenge date so the next request
    /// waits 20 hours, then clears the challenge so later submissions return 0.
    /// </summary>
    private int completeChallenge() {
        int r = currentChallenge.reward;
        Debug.Log("Challenge is COMPLETE!! You get a small reward of " + currentChallenge.reward);
        Singleton<MainManager>.Instance.completeCurrentChallenge();
        Singleton<MainManager>.Instance.addCurrencyAsReward(currentChallenge.reward);
        Singleton<MainManager>.Instance.setTimeForChallenge(System.DateTime.Now);
        Debug.Log("Time since latest challenge is now " + Singleton<MainManager>.Instance.getLastChallengeDate());
        currentChallenge = null;
        return r;
    }
}
