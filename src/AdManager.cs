/*
 * Runs the game-over ad timer and shows rewarded ads. continueAdsCoroutine starts a wait as long
 * as the game-over countdown's start value. After the wait a video is shown unless ads are
 * disabled, and UIManager is told the ad ended either way.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game-over ad after the countdown, and rewarded ads.
/// </summary>
public class AdManager : Singleton<AdManager> {
    private Coroutine gameOverAdsCor;

    /// <summary>
    /// (Re)starts the game-over wait, as long as the countdown.
    /// </summary>
    public void continueAdsCoroutine() {
        // Stopping first means repeated calls restart the wait rather than run two waits at once.
        PauseAdsCoroutine();
        gameOverAdsCor = StartCoroutine(gameOverAds(Singleton<UIManager>.Instance.scrGameOver.adsCountdown.startValue));
    }

    public void PauseAdsCoroutine() {
        if (gameOverAdsCor != null) {
            StopCoroutine(gameOverAdsCor);
        }
    }

    public void ShowRewardedAd(int bonus) {
        Advertisement.Show("rewardedVideo", result => {
            // Currency is added only for a finished ad; any other result gives nothing.
            if (result == ShowResult.Finished) {
                Singleton<MainManager>.Instance.addCurrencyAsReward(bonus);
            }
        });
    }

    private IEnumerator gameOverAds(float time) {
        yield return new WaitForSeconds(time);
        if (!Singleton<MainManager>.Instance.areAdsDisabled()) {
            Advertisement.Show("video", result => { });
        }
        Singleton<UIManager>.Instance.GameOverAdEnded();
    }
}
