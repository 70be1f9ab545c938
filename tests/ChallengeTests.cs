/*
 * Drives the daily-challenge panel and DailyChallengeManager: the panel's texts with and without a
 * challenge, the 20-hour wait before a new request, saving across Restart, payment when a won
 * round meets the challenge, and how submitted values add up or keep the best. Challenges are
 * mostly placed directly with loadChallenge rather than requested. Most tests first run a tenth of
 * a second so the scene is live before commands are sent.
 */
using System;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameTest
{
    [Fact]
    public void PanelInvitesWithoutChallengeAndOffersRequestOnlyAfter20Hours()
    {
        Wait(0.1f);
        Do("open DailyChallenge");
        Assert.Equal("Get a reward for taking a daily challenge!", TextOf("Description"));
        Assert.Equal("Get a daily challenge", TextOf("ButtonText"));
        Assert.False(Shown("Progress"));

        // With these arguments the challenge reads as 50 kills with 4 already done, as the asserts
        // below show.
        Challenges.loadChallenge(2, 2, 4, false);
        // 19.9 hours is just inside the wait, so there is no request button yet; at exactly 20
        // hours it appears.
        Save.setTimeForChallenge(DateTime.Now.AddHours(-19.9));
        Do("close DailyChallenge", "open DailyChallenge");
        Assert.Equal("Kill 50 enemies.", TextOf("Description"));
        Assert.Equal("4 / 50", TextOf("Progress"));
        Assert.Equal("50", TextOf("Reward"));
        Assert.False(Shown("NewChallenge"));

        Save.setTimeForChallenge(DateTime.Now.AddHours(-20));
        Do("close DailyChallenge", "open DailyChallenge");
        Assert.True(Shown("NewChallenge"));
        Assert.Equal("Request new challenge", TextOf("ButtonText"));
    }

    [Fact]
    public void RequestMakesSavesAndShowsChallengeThenRefusesWithin20Hours()
    {
        Wait(0.1f);
        string log = Logged("open DailyChallenge", "send DailyChallenge requestNewChallenge");
        // The analytics line is written to the error stream that Logged captures, and it must name
        // the type of the challenge just made.
        Assert.Contains("Analytics event NewDailyChallenge: ChallengeType=" + Challenges.getCurrentChallenge().type, log);
        DailyChallengeManager.DailyChallenge first = Challenges.getCurrentChallenge();
        Assert.NotNull(first);
        Assert.Equal(first.Description(), TextOf("Description"));
        Assert.Equal("0 / " + first.completionValue, TextOf("ChallengeProgress"));
        Assert.True(PlayerPrefs.HasKey("challengeType"));
        Assert.True((DateTime.Now - Save.getLastChallengeDate()).TotalMinutes < 1);

        // A second request at once keeps the very same object, because under 20 hours have passed.
        Do("send DailyChallenge requestNewChallenge");
        Assert.Same(first, Challenges.getCurrentChallenge());
        Assert.False(Shown("NewChallenge"));
    }

    [Fact]
    public void SavedChallengeAndProgressComeBackAfterRestart()
    {
        Wait(0.1f);
        Challenges.loadChallenge(3, 2, 0, false);
        Challenges.submitToChallenge(0, 10, 0);
        Restart();
        Wait(0.1f);
        Do("open DailyChallenge");
        Assert.Equal("Kill 75 enemies.", TextOf("Description"));
        Assert.Equal("10 / 75", TextOf("Progress"));
    }

    [Fact]
    public void CompletedRoundPaysRewardShowsItAndRestartsTheWait()
    {
        Wait(0.1f);
        Challenges.loadChallenge(2, 1, 0, false);
        // A score of 6000 meets this challenge, so Continue pays its 50 coins and clears the saved
        // challenge.
        Spawner.score = 6000;
        Do("open WinLevel", "send WinLevel Continue");
        Assert.Equal(50, Save.getCurrency());
        Assert.True(Shown("ChallengeCompleted"));
        Assert.Equal("+50", TextOf("CompletedReward"));
        Assert.Null(Challenges.getCurrentChallenge());
        Assert.False(PlayerPrefs.HasKey("challengeType"));
        Assert.False(Challenges.canRequestNewChallenge());
    }

    [Fact]
    public void SingleRoundKeepsTheBestWhileAccumulatedAddsUp()
    {
        Wait(0.1f);
        // Single-round keeps the best value: 900 after 1500 leaves 1500, and 2000 completes it
        // with a reward of 100.
        Challenges.loadChallenge(4, 1, 0, true);
        Assert.Equal(0, Challenges.submitToChallenge(1500, 0, 0));
        Assert.Equal(0, Challenges.submitToChallenge(900, 0, 0));
        Assert.Equal(1500, Challenges.getProgress());
        Assert.Equal(100, Challenges.submitToChallenge(2000, 0, 0));

        // Kills add up: 30 then 20 reach 50 and pay 50, so the 150 coins are both rewards
        // together.
        Challenges.loadChallenge(2, 2, 0, false);
        Assert.Equal(0, Challenges.submitToChallenge(0, 30, 0));
        Assert.Equal(30, PlayerPrefs.GetInt("challengeProgress"));
        Assert.Equal(50, Challenges.submitToChallenge(99999, 20, 99));
        Assert.Equal(150, Save.getCurrency());
    }

    [Fact]
    public void ComboChallengesAreAlwaysSingleRound()
    {
        Challenges.loadChallenge(3, 3, 0, false);
        Assert.True(Challenges.getCurrentChallenge().singleRound);
        Assert.Equal("Get a combo of 6 in a single round.", Challenges.getCurrentChallenge().Description());
    }
}
