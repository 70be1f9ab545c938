using UnityEngine;

/// <summary>
/// Disable ads game over button.
/// </summary>
public class DisableAdsGameOverButton : MonoBehaviour {

    private bool hasClicked = false;

    public UiTextCountdownSeconds countdownText;

    private void OnEnable() {
        hasClicked = false;
    }

    /// <summary>
    /// Call by click event.
    /// </summary>
    public void click() {
        // One purchase attempt per enable. Clicks before the store is initialized are ignored and
        // can be repeated.
        if (!hasClicked && Singleton<IAPManager>.Instance.IsInitialized()) {
            Singleton<IAPManager>.Instance.BuyDisableAds(true);

            // Ads and the game-over countdown are held while the purchase runs.
            Singleton<AdManager>.Instance.PauseAdsCoroutine();

            countdownText.PauseCountdown();

            hasClicked = true;
        }
    }
}
