/*
 * Exercises buying: coin unlocks, store purchases through UnityPurchasing, the disable-ads
 * purchase at game over, paid level unlocks and rewarded ads. In these tests a purchase is granted
 * only after UnityPurchasing.ApproveNextPurchase. Without it, the same buy leaves coins and
 * unlocks unchanged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void UnlockShopSellsWhatCanBePaidOpensStoreOtherwiseAndEquipsPowerups()
    {
        Wait(0.1f);
        // The manager's order differs from the screen's sort: each grid still shows its own kind.
        Singleton<UnlockManager>.Instance.unlocks.Reverse();
        Do("open Unlocks");
        Wait(0.5f);
        // Three unlocks go in the unlock grid, and the power-ups are sorted Magnet then Shield
        // although the list was reversed.
        Assert.Equal(3, Get<Transform>("UnlockGrid").childCount);
        Assert.Equal(new[] { "Magnet", "Shield" }, Get<Transform>("PowerupGrid").GetComponentsInChildren<UiUnlockItem>().Select(i => i.unlockImage.sprite.name));
        Assert.Equal("Sharp eyes", TextOf("UnlockTitle"));
        Assert.Equal("100", TextOf("BuyButtonText"));

        // Unlock 3 can't be paid from 0 coins, so the store opens instead and nothing is unlocked.
        Do("send Unlocks selectUnlock 3", "send Unlocks buySelectedItem");
        Assert.True(Shown("Store"));
        Assert.False(Singleton<UnlockManager>.Instance.isUnlocked(3));

        Save.addCurrencyAsReward(400);
        Do("send Unlocks buySelectedItem");
        Wait(0.5f);
        // 400 less the price leaves 250, so unlock 3 costs 150, unlike the 100 shown for the first
        // selection.
        Assert.Equal(250, Save.getCurrency());
        Assert.False(Shown("BuyButton"));
        Assert.Equal("Equip", TextOf("UseButtonText"));
        Do("send Unlocks useSelectedItem");
        Assert.Equal("Remove", TextOf("UseButtonText"));

        Do("send LevelSelection play");
        // Equipping made Magnet a power-up of the run that Play starts, after Heart.
        Assert.Equal(new[] { "Heart", "Magnet" }, Spawner.unlockedPowerUps.Select(p => p.name));
        Do("send Unlocks useSelectedItem");
        Assert.Equal("Equip", TextOf("UseButtonText"));
    }

    [Fact]
    public void StoreShowsErrorBeforeReadyThenPricesAndGrantsOnlyApprovedPurchases()
    {
        Do("open Store");
        // Opened before the first frame, the store isn't ready and shows an error; after 0.1 s it
        // shows two prices.
        Assert.Equal("Store error", TextOf("InfoTitle"));
        Do("close Store", "close InfoPanel");
        Wait(0.1f);
        Do("open Store");
        Assert.False(Shown("InfoPanel"));
        Assert.Equal(new[] { "$0.99", "$3.99" }, Host.Find("Items").GetComponentsInChildren<UiConsumableIAPItem>().Select(i => i.priceText.text));
        // The first buy is refused and pays nothing; the approved one below adds 500.
        Do("send StoreItem Buy");
        Wait(0.1f);
        Assert.Equal(0, Save.getCurrency());
        UnityPurchasing.ApproveNextPurchase();
        Do("send StoreItem Buy");
        Wait(0.1f);
        Assert.Equal(500, Save.getCurrency());
    }

    [Fact]
    public void GameOverAdFollowsCountdownAndDisableAdsHoldsThenRestartsIt()
    {
        Wait(0.1f);
        Do("open GameOver");
        Wait(1.5f);
        Assert.Equal("Ad in 2 s", TextOf("AdsCountdown"));
        // The refused tap holds the countdown and then restarts it: 2.2 s later it reads 1 s, and
        // the video follows within 1.5 s.
        Do("send DisableAds click");
        Wait(2.2f);
        Assert.Equal("Ad in 1 s", TextOf("AdsCountdown"));
        Assert.Contains("Ad shown: video", Logged("wait 1.5"));
        Assert.False(Shown("AdsCountdown"));
        // At the next game over the ad runs out untapped; the button went with the ad part, so a late tap brings no second ad.
        Do("close GameOver", "open GameOver");
        Assert.Contains("Ad shown: video", Logged("wait 3.5"));
        string log = Logged("send DisableAds click", "wait 4");
        Assert.DoesNotContain("Error", log);
        Assert.DoesNotContain("Ad shown", log);
    }

    [Fact]
    public void ApprovedDisableAdsEndsTheAdPartAtOnce()
    {
        Wait(0.1f);
        Do("open GameOver");
        Wait(0.5f);
        UnityPurchasing.ApproveNextPurchase();
        Do("send DisableAds click");
        // An approved tap disables ads at once, hides the countdown and shows success, and no ad
        // follows within 4 s.
        Wait(0.05f);
        Assert.True(Save.areAdsDisabled());
        Assert.False(Shown("AdsCountdown"));
        Assert.Equal("Purchase successful", TextOf("InfoTitle"));
        Assert.DoesNotContain("Ad shown", Logged("wait 4"));
    }

    [Fact]
    public void LockedLevelIsOfferedAndUnlockedOnlyWhenPaidRestoreNeedsNothing()
    {
        Wait(0.1f);
        // Play on locked level 1 offers the purchase and starts nothing when refused. When
        // approved, it unlocks the level, but a further play is needed to start it.
        Do("send LevelSelection setIndex 1", "send LevelSelection play");
        Wait(0.1f);
        Assert.False(Save.isLevelUnlocked(1));
        Assert.Null(Spawner.currentLevel);

        UnityPurchasing.ApproveNextPurchase();
        Do("send LevelSelection setIndex 1", "send LevelSelection play");
        Wait(0.1f);
        Assert.True(Save.isLevelUnlocked(1));
        Do("send LevelSelection setIndex 1", "send LevelSelection play");
        Assert.Equal(1, Spawner.currentLevel.id);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", Logged("send Managers RestorePurchases"));
    }

    [Fact]
    public void RewardedAdClosesThePanelAndPaysTheBonus()
    {
        Wait(0.1f);
        Do("open WatchAd", "send WatchAd setUp 50");
        Assert.Equal("+50", TextOf("Bonus"));
        Do("send WatchAd RequestRewardedAd");
        Assert.False(Shown("WatchAd"));
        Assert.Equal(50, Save.getCurrency());
    }
}
