/*
 * On every enable, shows the ad countdown and calls AdManager's continueAdsCoroutine.
 */
using UnityEngine;

public class UiScrGameOver : UiScreen {
    public UiTextCountdownSeconds adsCountdown;

    protected override void SecondOnEnable() {
        adsCountdown.gameObject.SetActive(true);
        Singleton<AdManager>.Instance.continueAdsCoroutine();
    }
}
