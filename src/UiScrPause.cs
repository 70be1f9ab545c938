/*
 * Pause screen that shows score and coins through two count-up texts. Enabling it resets both to
 * zero, and setValues then counts them up to the given numbers.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; public class UiScrPause : UiScreen {
    public UiTextCountToValue textScoreValue;
    public UiTextCountToValue textCoinValue;

    protected override void SecondOnEnable()
    {
        // setValue(0) only writes 0 into the text and starts no count.
        textScoreValue.setValue(0);
        textCoinValue.setValue(0);
    }

    public void setValues(int score, int coins)
    {
        textScoreValue.setValue(score);
        textCoinValue.setValue(coins);
    }
}
