/*
 * Panel offering a rewarded ad for a bonus. setUp stores the amount and shows it as "+N", and
 * RequestRewardedAd passes that amount to AdManager and closes the panel.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI; public class UiWatchAdPanel : UiPanel {

    public Text bonusAmountText;
    private int bonusAmount;

    public void setUp(int bonus)
    {
        bonusAmount = bonus;
        bonusAmountText.text = "+" + bonusAmount;
    }

    public void RequestRewardedAd()
    {
        Singleton<AdManager>.Instance.ShowRewardedAd(bonusAmount);
        Exit();
    }
}
