/*
 * Checks UI widgets one at a time: settings toggles and music, the notes counter, the chapter
 * transition, paged level selection, counted-up coins, switch buttons and the ad countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : GameTest
{
    [Fact]
    public void SettingsShowSavedTogglesAFrameLaterAndMusicFollowsThem()
    {
        // Saved as music off, sound on and battery on; the toggles show this only after a frame,
        // so the test waits 0.05 s.
        Save.setSettings(false, true, true);
        Wait(0.1f);
        Do("open Settings");
        Wait(0.05f);
        Assert.False(Get<Toggle>("Music").isOn);
        Assert.True(Get<Toggle>("Sound").isOn && Get<Toggle>("Battery").isOn);
        AudioSource music = Singleton<AudioManager>.Instance.musicSource;

        // Turning music on and saving starts clip2 looping. Turning it off stops it, and Restart
        // reads the off state back from saved data.
        Get<Toggle>("Music").isOn = true;
        Do("send Settings SaveSettings");
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("clip2", music.clip.name);
        Get<Toggle>("Music").isOn = false;
        Do("send Settings SaveSettings");
        Assert.False(music.isPlaying);
        Restart();
        Assert.False(Save.settingMusic);
        Assert.True(Save.settingBattery);
    }

    [Fact]
    public void CollectedNotesShowTakenOverTotalAndHide()
    {
        // Story progress 1 of 2 notes shows as 1/2. The panel stays about three seconds: shown at
        // 2.9 s and hidden by 3.1 s.
        PlayerPrefs.SetInt("storyProgress", 1);
        Wait(0.1f);
        Do("send LevelSelection play", "open CollectedNotes");
        Assert.Equal("1/2", TextOf("NotesStatus"));
        Wait(2.9f);
        Assert.True(Shown("CollectedNotes"));
        Wait(0.2f);
        Assert.False(Shown("CollectedNotes"));
    }

    [Fact]
    public void TransitionShowsChapterThenFadesDeactivatesAndFinishes()
    {
        bool finished = false;
        Wait(0.1f);
        Do("open Transition", "send Transition Initialized 2 Deeper");
        Get<UiTransition>("Transition").setActionOnFinish(() => finished = true);
        Wait(1f);
        Assert.Equal("- Chapter 2 -", TextOf("ChapterNumber"));
        Assert.Equal("Deeper", TextOf("ChapterTitle"));
        Assert.Equal(1f, Get<Text>("ChapterTitle").color.a);
        // Exit fades over about a second: the text is half-faded at 0.5 s. The finish action has
        // run only once the panel is off, by 1.1 s.
        Do("send Transition Exit");
        Wait(0.5f);
        Assert.InRange(Get<Text>("ChapterNumber").color.a, 0.01f, 0.99f);
        Assert.False(finished);
        Wait(0.6f);
        Assert.False(Shown("Transition"));
        Assert.True(finished);
    }

    [Fact]
    public void LevelSelectionSnapsToWholePagesAndSelectsThatLevel()
    {
        Wait(0.1f);
        // Pages are 1100 wide and each release snaps to the nearest one. A -600 drag goes to
        // -1100; +300 from there is under half a page, so it stays; a later -700 from -1100 ends
        // at -2200.
        Do("send LevelSelection OnBeginDrag 0", "send LevelSelection OnDrag -600", "send LevelSelection OnEndDrag 0");
        Wait(2f);
        Assert.Equal(-1100f, Get<RectTransform>("Content").anchoredPosition.x, 1);
        Assert.Equal(1, Get<UiLevelSelectionPanel>("LevelSelection").selectedLevel);
        Do("send LevelSelection OnBeginDrag 0", "send LevelSelection OnDrag 300", "send LevelSelection OnEndDrag 0");
        Wait(2f);
        Assert.Equal(-1100f, Get<RectTransform>("Content").anchoredPosition.x, 1);
        // Once a timed scroll runs out, the content snaps again without a drag.
        Do("send LevelSelection scrollForDuration 0.3", "send LevelSelection OnDrag -700");
        Wait(3f);
        Assert.Equal(-2200f, Get<RectTransform>("Content").anchoredPosition.x, 1);
    }

    [Fact]
    public void CurrencyTextCountsUpAndRefreshCountsOnFromTheLastValue()
    {
        Save.addCurrencyAsReward(300);
        Wait(0.1f);
        Assert.Equal("0", TextOf("Coins"));
        Wait(3f);
        Assert.Equal("300", TextOf("Coins"));
        Save.addCurrencyAsReward(200);
        // Refresh counts from the shown 300 toward 500, not from 0, so shortly after it the text
        // lies strictly between the two.
        Do("send Coins refreshCurrentCoins");
        Wait(0.05f);
        Assert.InRange(int.Parse(TextOf("Coins")), 301, 499);
        Wait(2f);
        Assert.Equal("500", TextOf("Coins"));
    }

    [Fact]
    public void SwitchableButtonResizeBoxAndCountdownPauseAndContinue()
    {
        Wait(0.1f);
        Do("send SoundButton setState false");
        Assert.True(Shown("Off") && !Shown("On"));
        Do("send SoundButton setState true");
        Assert.True(Shown("On") && !Shown("Off"));
        Assert.Equal(100f, Get<RectTransform>("ResizeBox").sizeDelta.y);

        Do("open GameOver", "send Managers PauseAdsCoroutine");
        Wait(1.5f);
        // Paused while it reads 2 s, the count still reads 2 after two seconds; once continued, it
        // reads 1 after 1.5 s.
        Do("send AdsCountdown PauseCountdown");
        Wait(2f);
        Assert.Equal("Ad in 2 s", TextOf("AdsCountdown"));
        Do("send AdsCountdown ContinueCountdown");
        Wait(1.5f);
        Assert.Equal("Ad in 1 s", TextOf("AdsCountdown"));
        // A reset while counting stops the running count.
        Do("send AdsCountdown ResetCountdown");
        Wait(0.7f);
        // After the reset the count starts again from 3.
        Assert.Equal("Ad in 3 s", TextOf("AdsCountdown"));
    }
}
