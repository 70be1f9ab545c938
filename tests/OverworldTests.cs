/*
 * Walks the overworld map and the level sections it starts, with the story overlay in between.
 * CloseStory pages through a story: two nextStoryText calls leave two fading text lines, and a
 * third closes the overlay within a second. The Next and Prev arrows are read by their x scale,
 * where 1 means shown and 0 means hidden.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OverworldTests : GameTest
{
    private static float Scale(string name) => Host.Find(name).transform.localScale.x;

    private static void CloseStory()
    {
        Wait(1.5f);
        Do("send Story nextStoryText", "send Story nextStoryText");
        Assert.Equal(2, Host.Find("TextContainer").GetComponentsInChildren<UiFadeInText>().Length);
        Do("send Story nextStoryText");
        Wait(1f);
        Assert.False(Shown("Story"));
    }

    [Fact]
    public void OverworldStepsThroughSectionsAndAStorySectionIsPassedOnceItsOverlayCloses()
    {
        Wait(0.1f);
        Do("send Managers enterOverworld");
        Wait(0.5f);
        Assert.True(Shown("OverworldUI"));
        Assert.Equal(1f, Scale("Next"));
        Assert.Equal(0f, Scale("Prev"));
        Assert.False(Shown("Play"));

        Do("send OverworldUI nextLevel");
        Wait(0.5f);
        // Half a second after nextLevel the player stands at x = 4 and the camera at x = 2. Next
        // stays hidden while the story is open.
        Assert.Equal(4f, Host.Find("OverworldPlayer").transform.position.x);
        Assert.Equal(2f, Host.Find("Main Camera").transform.position.x);
        Assert.True(Shown("Story"));
        Assert.Equal("Lost Note 1", TextOf("Title"));
        Assert.Equal(0f, Scale("Next"));

        CloseStory();
        Wait(0.5f);
        // Only after the overlay closes is Section1 passed and both arrows shown.
        Assert.True(Get<OverworldSection>("Section1").isPassed);
        Assert.Equal(1f, Scale("Next"));
        Assert.Equal(1f, Scale("Prev"));

        Do("send OverworldUI nextLevel");
        Wait(0.5f);
        Assert.True(Shown("Play"));
    }

    [Fact]
    public void PlayingALevelSectionShowsItsStoryPausedThenSpawnsItsSectionsThenInfiniteOnes()
    {
        Wait(0.1f);
        Do("send Managers enterOverworld", "send Managers snapToSection 2", "send Managers startLevel");
        Assert.False(Shown("OverworldUI"));
        Assert.True(Shown("Story"));
        Assert.Equal(SpawnManager.spawnerState.level, Spawner.spawnState);
        Wait(1f);
        // While the story is open the player is held at y = 0, and it starts falling once the
        // story closes.
        Assert.Equal(0f, ThePlayer.transform.position.y);
        CloseStory();
        Assert.True(ThePlayer.transform.position.y < 0f);
        ThePlayer.fallingSpeed = 30f;
        Wait(2.5f);
        Section[] sections = Spawner.spawnPool.GetComponentsInChildren<Section>();
        // Index i is the section at 1.6 - 4i: four of id 0, then two of id 1, then ids 2 to 6,
        // each after an id-0 section.
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6 },
            Enumerable.Range(0, 16).Select(i => sections.Single(s => Mathf.Abs(s.transform.position.y - (1.6f - 4 * i)) < 0.01f).id));
        // Then infinite mode, which brings the story part of chapter 0 at section 17.
        Assert.Equal(-1f, sections.Single(s => Mathf.Abs(s.transform.position.y + 70.4f) < 0.01f).transform.localScale.x);
    }

    [Fact]
    public void WinningCountsUpAndContinueGoesToTheNextSectionAndTheOverworld()
    {
        Wait(0.1f);
        Do("send Managers snapToSection 2", "open WinLevel", "send WinLevel setGameOver 30");
        Wait(2f);
        // Winning with 30 coins counts up to score 1 and 30 coins, and Continue then moves from
        // section 2 on to 3.
        Assert.Equal("1", TextOf("WinScore"));
        Assert.Equal("30", TextOf("WinCoins"));
        Do("send WinLevel Continue");
        Assert.False(Shown("WinLevel"));
        Assert.Equal(3, Singleton<OverworldManager>.Instance.currentSection.ID);
        Assert.True(Shown("OverworldUI"));

        // The last level section leads on to the empty one at the end.
        Do("send Managers snapToSection 4", "open WinLevel", "send WinLevel setGameOver 30");
        Wait(2f);
        Do("send WinLevel Continue");
        Assert.Equal(5, Singleton<OverworldManager>.Instance.currentSection.ID);
        Assert.True(Shown("OverworldUI"));
    }
}
